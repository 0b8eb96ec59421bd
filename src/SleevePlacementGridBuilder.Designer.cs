using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
    internal partial class SleevePlacementGridBuilder : SelectionFilterFormBase, IConfigurable<SleevesConfigurationData>, IDocumentSource
    {
        /// <summary>The rule editor's layout: the sleeve rules, box-out rules and linked models tabs, the toolbar, and OK and Cancel.</summary>
        private void InitializeComponent()
        {
            components = new Container();
            barManager = new BarManager(components);
            toolbar = new Bar(barManager, "Rules");
            settingsButton = new BarButtonItem { Caption = "Edit rule" };
            topDock = new BarDockControl();
            bottomDock = new BarDockControl();
            leftDock = new BarDockControl();
            rightDock = new BarDockControl();
            tabControl = new XtraTabControl();
            sleevesTab = new XtraTabPage { Text = "Sleeve rules" };
            boxOutTab = new XtraTabPage { Text = "Box-out rules" };
            levelsTab = new XtraTabPage { Text = "Linked models" };
            sleeveGrid = new GridControl();
            sleeveBandedView = new BandedGridView();
            boxOutGrid = new GridControl();
            boxOutBandedView = new BandedGridView();
            familyComboBox = new ComboBoxEdit();
            levelsList = new CheckedListBoxControl();
            includeCheck = new CheckEdit();
            repoAlignCombo = new RepositoryItemComboBox();
            repoLevelType = new RepositoryItemComboBox();
            repoFamilyCombo = new RepositoryItemComboBox();
            repoStyleCombo = new RepositoryItemComboBox();
            mainService = new ActionButton { ButtonText = "OK", IsDialog = true, CancelVisible = true, CancelCaption = "Cancel" };
            var buttonRow = new Panel { Dock = DockStyle.Bottom, Height = 40 };
            sleeveFamilyColumn = new BandedGridColumn { Caption = "Family" };
            sleeveTypeColumn = new BandedGridColumn { Caption = "Type" };
            sleeveHeightColumn = new BandedGridColumn { Caption = "Family file" };
            sleeveNoteColumn = new BandedGridColumn { Caption = "Hosts" };
            sleeveDepthColumn = new BandedGridColumn { Caption = "Runs" };
            sleeveIdColumn = new BandedGridColumn { Caption = "Insulation" };
            levelsColumn = new BandedGridColumn { Caption = "Box-out rule" };
            sleeveLevelColumn = new BandedGridColumn { Caption = "Increment by" };
            sleeveOffsetColumn = new BandedGridColumn { Caption = "Width increment" };
            sleeveWidthColumn = new BandedGridColumn { Caption = "Length increment" };
            boxOutFamilyColumn = new BandedGridColumn { Caption = "Rule" };
            boxOutTypeColumn = new BandedGridColumn { Caption = "Family" };
            boxOutLevelColumn = new BandedGridColumn { Caption = "Type" };
            boxOutOffsetColumn = new BandedGridColumn { Caption = "Family file" };
            boxOutRefColumn = new BandedGridColumn { Caption = "Insulation" };
            boxOutHeightColumn = new BandedGridColumn { Caption = "Association value" };
            boxOutDepthColumn = new BandedGridColumn { Caption = "Height increment" };
            boxOutNoteColumn = new BandedGridColumn { Caption = "Width increment" };
            boxOutIdColumn = new BandedGridColumn { Caption = "Length extension" };
            boxOutWidthColumn = new BandedGridColumn { Caption = "Association" };
            // the toolbar: its button edits the focused rule
            barManager.DockControls.AddRange(new[] { topDock, bottomDock, leftDock, rightDock });
            barManager.Form = this;
            barManager.Items.Add(settingsButton);
            toolbar.DockStyle = BarDockStyle.Top;
            toolbar.AddItem(settingsButton);
            foreach (BarDockControl dock in new[] { topDock, bottomDock, leftDock, rightDock })
            {
                dock.CausesValidation = false;
                dock.Manager = barManager;
                dock.Size = Size.Empty;
            }
            topDock.Dock = DockStyle.Top;
            bottomDock.Dock = DockStyle.Bottom;
            leftDock.Dock = DockStyle.Left;
            rightDock.Dock = DockStyle.Right;
            // the sleeve rules: a new rule is written in the grid's last row
            sleeveGrid.Dock = DockStyle.Fill;
            sleeveGrid.MainView = sleeveBandedView;
            sleeveBandedView.GridControl = sleeveGrid;
            sleeveBandedView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            BandedGridColumn[] sleeveColumns = { sleeveFamilyColumn, sleeveTypeColumn, sleeveHeightColumn, levelsColumn, sleeveNoteColumn, sleeveDepthColumn, sleeveIdColumn, sleeveLevelColumn, sleeveOffsetColumn, sleeveWidthColumn };
            sleeveBandedView.Columns.AddRange(sleeveColumns);
            sleevesTab.Controls.Add(sleeveGrid);
            // the box-out rules: a new rule is added in the grid's last row, and edited with the toolbar's button
            boxOutGrid.Dock = DockStyle.Fill;
            boxOutGrid.MainView = boxOutBandedView;
            boxOutBandedView.GridControl = boxOutGrid;
            boxOutBandedView.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            BandedGridColumn[] boxOutColumns = { boxOutFamilyColumn, boxOutTypeColumn, boxOutLevelColumn, boxOutOffsetColumn, boxOutRefColumn, boxOutWidthColumn, boxOutHeightColumn, boxOutDepthColumn, boxOutNoteColumn, boxOutIdColumn };
            boxOutBandedView.Columns.AddRange(boxOutColumns);
            foreach (BandedGridColumn[] columns in new[] { sleeveColumns, boxOutColumns })
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    columns[i].VisibleIndex = i;
                }
            }
            boxOutTab.Controls.Add(boxOutGrid);
            // the linked models, and the families of the document
            levelsList.Dock = DockStyle.Fill;
            familyComboBox.Dock = DockStyle.Top;
            includeCheck.Dock = DockStyle.Top;
            includeCheck.Text = "Include linked models";
            levelsTab.Controls.Add(levelsList);
            levelsTab.Controls.Add(includeCheck);
            levelsTab.Controls.Add(familyComboBox);
            tabControl.Dock = DockStyle.Fill;
            tabControl.TabPages.AddRange(new[] { sleevesTab, boxOutTab, levelsTab });
            tabControl.SelectedTabPage = sleevesTab;
            // the form
            ClientSize = new Size(900, 500);
            Text = "Sleeve rules";
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(tabControl);
            Controls.Add(buttonRow);
            Controls.Add(leftDock);
            Controls.Add(rightDock);
            Controls.Add(bottomDock);
            Controls.Add(topDock);
            buttonRow.Controls.Add(mainService);
            tabControl.BringToFront();
            Load += OnFormLoad;
        }
    }
}
