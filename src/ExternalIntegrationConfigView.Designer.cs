using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Integration;

namespace alleBex
{
    internal partial class ExternalIntegrationConfigView : SelectionFilterFormBase, IConfigurable<ExternalIntegrationConfigurationData>, IDocumentSource
    {
        private IContainer components;
        private LabelControl layoutView;
        private LabelControl rowCountLabel;
        private GridControl definitionsGridControl;
        private GridView gridView;
        private GridColumn nameColumn;
        private GridColumn descriptionColumn;
        private GridColumn selectionFilterColumn;
        private GridColumn directionColumn;
        private GridColumn selectionScopeColumn;
        private GridColumn expansionOptionColumn;
        private GridColumn validatedColumn;
        private GridControl fieldsGridControl;
        private BandedGridView bandedGridView;
        private GridBand fieldsBand;
        private BandedGridColumn insertBandColumn;
        private BandedGridColumn columnNameColumn;
        private BandedGridColumn fieldDescriptionColumn;
        private BandedGridColumn parameterNameColumn;
        private BandedGridColumn useDisplayValueColumn;
        private BandedGridColumn bandColumn;
        private BandedGridColumn isInstanceScopeColumn;
        private BandedGridColumn isBuiltInScopeColumn;
        private BandedGridColumn isSharedScopeColumn;
        private RepositoryItemComboBox directionComboBox;
        private RepositoryItemComboBox selectionScopeComboBox;
        private RepositoryItemComboBox columnNameSelectionComboBox;
        private RepositoryItemLookUpEdit expansionOptionLookUpEdit;
        private ActionButton okButton;

        /// <summary>
        /// The editor's layout: the integrations' grid (a new one in its last row) over the grid of the focused
        /// integration's columns, the count of integrations, and OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            layoutView = new LabelControl { Dock = DockStyle.Top, Height = 24 };
            rowCountLabel = new LabelControl { Location = new Point(10, 12), AutoSize = true };
            definitionsGridControl = new GridControl { Dock = DockStyle.Top, Height = 220 };
            gridView = new GridView();
            nameColumn = new GridColumn { Caption = "Name" };
            descriptionColumn = new GridColumn { Caption = "Description" };
            selectionFilterColumn = new GridColumn { Caption = "Selection filter" };
            directionColumn = new GridColumn { Caption = "Direction" };
            selectionScopeColumn = new GridColumn { Caption = "Scope" };
            expansionOptionColumn = new GridColumn { Caption = "Expansion" };
            validatedColumn = new GridColumn { Caption = "Column list" };
            fieldsGridControl = new GridControl { Dock = DockStyle.Fill, UseEmbeddedNavigator = true };
            bandedGridView = new BandedGridView();
            fieldsBand = new GridBand { Caption = "Columns" };
            insertBandColumn = new BandedGridColumn { Caption = "Order" };
            columnNameColumn = new BandedGridColumn { Caption = "Column" };
            fieldDescriptionColumn = new BandedGridColumn { Caption = "Description" };
            parameterNameColumn = new BandedGridColumn { Caption = "Parameter" };
            useDisplayValueColumn = new BandedGridColumn { Caption = "Display value" };
            bandColumn = new BandedGridColumn { Caption = "Type" };
            isInstanceScopeColumn = new BandedGridColumn { Caption = "Instance" };
            isBuiltInScopeColumn = new BandedGridColumn { Caption = "Built-in" };
            isSharedScopeColumn = new BandedGridColumn { Caption = "Shared" };
            directionComboBox = new RepositoryItemComboBox();
            selectionScopeComboBox = new RepositoryItemComboBox();
            columnNameSelectionComboBox = new RepositoryItemComboBox();
            expansionOptionLookUpEdit = new RepositoryItemLookUpEdit();
            okButton = new ActionButton { ButtonText = "OK", IsDialog = true, CancelVisible = true, CancelCaption = "Cancel" };
            var footer = new Panel { Dock = DockStyle.Bottom, Height = 40 };

            definitionsGridControl.MainView = gridView;
            gridView.GridControl = definitionsGridControl;
            gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            GridColumn[] definitionColumns = { nameColumn, descriptionColumn, selectionFilterColumn, directionColumn, selectionScopeColumn, expansionOptionColumn, validatedColumn };
            gridView.Columns.AddRange(definitionColumns);
            directionColumn.ColumnEdit = directionComboBox;
            selectionScopeColumn.ColumnEdit = selectionScopeComboBox;
            expansionOptionColumn.ColumnEdit = expansionOptionLookUpEdit;
            validatedColumn.ColumnEdit = columnNameSelectionComboBox;
            fieldsGridControl.MainView = bandedGridView;
            bandedGridView.GridControl = fieldsGridControl;
            bandedGridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            BandedGridColumn[] fieldColumns = { insertBandColumn, columnNameColumn, fieldDescriptionColumn, parameterNameColumn, useDisplayValueColumn, bandColumn, isInstanceScopeColumn, isBuiltInScopeColumn, isSharedScopeColumn };
            bandedGridView.Columns.AddRange(fieldColumns);
            for (int i = 0; i < definitionColumns.Length; i++)
            {
                definitionColumns[i].VisibleIndex = i;
            }
            for (int i = 0; i < fieldColumns.Length; i++)
            {
                fieldColumns[i].VisibleIndex = i;
            }

            ClientSize = new Size(900, 560);
            Text = "External Integrations";
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(fieldsGridControl);
            Controls.Add(definitionsGridControl);
            Controls.Add(layoutView);
            Controls.Add(footer);
            footer.Controls.Add(rowCountLabel);
            footer.Controls.Add(okButton);
            fieldsGridControl.BringToFront();
            Load += HandleFormLoad;
        }
    }
}
