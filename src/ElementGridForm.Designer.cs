using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace alleBex
{
    internal partial class ElementGridForm : SelectionFilterFormBase
    {
        private IContainer components;
        private BarManager editorHost;
        private Bar toolbar;
        private BarDockControl topDock;
        private BarDockControl bottomDock;
        private BarDockControl leftDock;
        private BarDockControl rightDock;
        private BarButtonItem applyValueItem;
        private BarButtonItem showValuesItem;
        private BarButtonItem exportItem;
        private BarButtonItem selectItem;
        private BarEditItem originPointItem;
        private RepositoryItemLookUpEdit originPointLookUpEdit;
        private BarCheckItem checkItem;
        private GridControl gridControl;
        private GridView gridView;
        private GridColumn captionColumn;
        private GridColumn valuesColumn;
        private GridColumn codeColumn;
        private GridColumn remarkColumn;
        private GridColumn layerColumn;
        private GridColumn activeColumn;
        private GridColumn nameColumn;
        private GridColumn valueColumn;
        private GridColumn unitColumn;
        private SimpleButton okButton;
        private SimpleButton cancelButton;

        /// <summary>
        /// The point grid: the points that <paramref name="createPoints"/> gives for the document and the coordinate
        /// system (the document's survey points when it gives none), to edit, add to and generate.
        /// </summary>
        internal ElementGridForm(Func<Document, Transform, IEnumerable<SurveyPoint>> createPoints, bool isModal)
        {
            this.createPoints = createPoints;
            this.isModal = isModal;
            InitializeComponent();
            Settings.Points.AddingNew += OnAddingNewPoint;
        }

        /// <summary>The grid's layout: the toolbar with the origin point, the points' grid with its navigator, and OK and Cancel.</summary>
        private void InitializeComponent()
        {
            components = new Container();
            editorHost = new BarManager(components);
            toolbar = new Bar(editorHost, "Points");
            topDock = new BarDockControl();
            bottomDock = new BarDockControl();
            leftDock = new BarDockControl();
            rightDock = new BarDockControl();
            applyValueItem = new BarButtonItem { Caption = "Set value" };
            showValuesItem = new BarButtonItem { Caption = "Parameter values" };
            exportItem = new BarButtonItem { Caption = "Export" };
            selectItem = new BarButtonItem { Caption = "Select" };
            originPointLookUpEdit = new RepositoryItemLookUpEdit();
            originPointItem = new BarEditItem { Caption = "Origin", Edit = originPointLookUpEdit };
            checkItem = new BarCheckItem { Caption = "True north" };
            gridControl = new GridControl();
            gridView = new GridView();
            captionColumn = new GridColumn { Caption = "Number", Name = "captionColumn" };
            valuesColumn = new GridColumn { Caption = "Description", Name = "valuesColumn" };
            codeColumn = new GridColumn { Caption = "Code", Name = "codeColumn" };
            remarkColumn = new GridColumn { Caption = "Remark", Name = "remarkColumn" };
            layerColumn = new GridColumn { Caption = "Layer", Name = "layerColumn" };
            activeColumn = new GridColumn { Caption = "Active", Name = "activeColumn" };
            nameColumn = new GridColumn { Caption = "X", Name = "nameColumn" };
            valueColumn = new GridColumn { Caption = "Y", Name = "valueColumn" };
            unitColumn = new GridColumn { Caption = "Z", Name = "unitColumn" };
            okButton = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(610, 8) };
            cancelButton = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(690, 8) };
            var buttonRow = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            // the toolbar: the row actions, then the origin point and the true-north switch
            editorHost.DockControls.AddRange(new[] { topDock, bottomDock, leftDock, rightDock });
            editorHost.Form = this;
            BarItem[] items = { applyValueItem, showValuesItem, exportItem, selectItem, originPointItem, checkItem };
            editorHost.Items.AddRange(items);
            toolbar.DockStyle = BarDockStyle.Top;
            foreach (BarItem item in items)
            {
                toolbar.AddItem(item);
            }
            foreach (BarDockControl dock in new[] { topDock, bottomDock, leftDock, rightDock })
            {
                dock.CausesValidation = false;
                dock.Manager = editorHost;
                dock.Size = Size.Empty;
            }
            topDock.Dock = DockStyle.Top;
            bottomDock.Dock = DockStyle.Bottom;
            leftDock.Dock = DockStyle.Left;
            rightDock.Dock = DockStyle.Right;
            // the points: a new point is written in the grid's last row; the navigator removes the selected ones
            gridControl.Dock = DockStyle.Fill;
            gridControl.MainView = gridView;
            gridControl.UseEmbeddedNavigator = true;
            gridView.GridControl = gridControl;
            gridView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            GridColumn[] columns = { captionColumn, valuesColumn, codeColumn, remarkColumn, layerColumn, activeColumn, nameColumn, valueColumn, unitColumn };
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i].VisibleIndex = i;
            }
            gridView.Columns.AddRange(columns);
            // the form
            ClientSize = new Size(780, 460);
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            buttonRow.Controls.Add(okButton);
            buttonRow.Controls.Add(cancelButton);
            Controls.Add(gridControl);
            Controls.Add(buttonRow);
            Controls.Add(leftDock);
            Controls.Add(rightDock);
            Controls.Add(bottomDock);
            Controls.Add(topDock);
            gridControl.BringToFront();
            Load += InitializeGrid;
        }
    }
}
