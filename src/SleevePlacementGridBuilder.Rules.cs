using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraTab;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Sleeves;
using alleBex.Core.Revit.UI;

namespace alleBex
{
    internal partial class SleevePlacementGridBuilder : SelectionFilterFormBase, IConfigurable<SleevesConfigurationData>, IDocumentSource
    {
        private List<string> insulationParameters = new List<string>();

        /// <summary>The rules as the grids hold them; setting them fills the grids' lists with the configuration's rules.</summary>
        SleevesConfigurationData IConfigurable<SleevesConfigurationData>.Configuration
        {
            get => new SleevesConfigurationData
            {
                SleevesPlacementDefinition = sleeveDefinitions.ToList(),
                BoxOutSleevesPlacementDefinition = boxOutDefinitions.ToList(),
                CommonInsulationParameters = insulationParameters.ToList()
            };
            set
            {
                sleeveDefinitions.Clear();
                value.SleevesPlacementDefinition.ForEach(sleeveDefinitions.Add);
                boxOutDefinitions.Clear();
                value.BoxOutSleevesPlacementDefinition.ForEach(boxOutDefinitions.Add);
                insulationParameters = value.CommonInsulationParameters.ToList();
            }
        }

        public string Title => Text;

        public Stream Content => null;

        public string Path => null;

        public Action SaveToRevit { get; set; }

        /// <summary>Nothing is kept outside the document: the rules are stored by <see cref="SaveToRevit"/>.</summary>
        public void Save()
        {
        }

        /// <summary>The width increment's editor: its text, in inches or as an index label.</summary>
        private RepositoryItem GetIncrementWidthRepositoryItem => new RepositoryItemTextEdit();

        /// <summary>The association method's editor: a list of its values.</summary>
        private RepositoryItem CreateAssociationMethodEditor()
        {
            var editor = new RepositoryItemComboBox();
            ConfigureComboBox(editor, Enum.GetValues(typeof(BoxOutAssociationMethod)), TextEditStyles.DisableTextEditor);
            return editor;
        }

        private void RefreshGrids()
        {
            sleeveGrid.RefreshDataSource();
            boxOutGrid.RefreshDataSource();
        }

        /// <summary>Whether every sleeve rule is complete.</summary>
        private bool ValidateSleeves() => sleeveDefinitions.All(d => d.StatusInfo.Message == null);

        /// <summary>Whether a linked model is chosen when linked models are included.</summary>
        private bool ValidateLevels() => !includeCheck.Checked || levelsList.CheckedItems.Count > 0;

        /// <summary>Edits the focused rule of the open tab in a property sheet; on the box-out tab with none focused, a new box-out rule.</summary>
        private void OnSettingsClick(object sender, ItemClickEventArgs e)
        {
            object rule = tabControl.SelectedTabPage == boxOutTab ? boxOutBandedView.GetFocusedRow() : sleeveBandedView.GetFocusedRow();
            if (rule == null && tabControl.SelectedTabPage == boxOutTab)
            {
                boxOutDefinitions.Add((BoxOutPlacementDefinition)(rule = new BoxOutPlacementDefinition()));
            }
            if (rule == null)
            {
                return;
            }
            using (var sheet = new Form { Text = settingsButton.Caption, ClientSize = new Size(420, 460), StartPosition = FormStartPosition.CenterParent })
            {
                var close = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                sheet.Controls.Add(new PropertyGrid { SelectedObject = rule, Dock = DockStyle.Fill });
                sheet.Controls.Add(close);
                sheet.AcceptButton = close;
                sheet.CancelButton = close;
                sheet.ShowDialog(this);
            }
            RefreshGrids();
        }

        private void OnTabChanged(object sender, TabPageChangedEventArgs e)
        {
            settingsButton.Enabled = e.Page == boxOutTab || sleeveBandedView.GetFocusedRow() != null;
            RefreshGrids();
        }

        /// <summary>A changed sleeve rule is no longer as it was loaded; its row is read again.</summary>
        private void SleeveBandedView_CellValueChanged(object sender, CellValueChangedEventArgs e) => MarkChanged(sleeveBandedView.GetRow(e.RowHandle));

        private void SleeveBandedView_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e) => settingsButton.Enabled = sleeveBandedView.GetRow(e.FocusedRowHandle) != null;

        private void OnCellValueChanged(object sender, CellValueChangedEventArgs e) => MarkChanged(boxOutBandedView.GetRow(e.RowHandle));

        /// <summary>The box-out tab's button edits the focused rule, or makes a new one: it is always enabled there.</summary>
        private void OnFocusedRowChanged(object sender, FocusedRowChangedEventArgs e) => settingsButton.Enabled = true;

        private void MarkChanged(object row)
        {
            if (row is IStatusInfoProvider provider)
            {
                provider.StatusInfo.Status = ChangeTrackerState.Original;
            }
            RefreshGrids();
        }

        /// <summary>Offers <paramref name="items"/> in <paramref name="editor"/>'s list, with the text style <paramref name="style"/>.</summary>
        private void ConfigureComboBox(RepositoryItemComboBox editor, IEnumerable items, TextEditStyles style)
        {
            editor.Items.Clear();
            editor.Items.AddRange(items.Cast<object>().ToArray());
            editor.TextEditStyle = style;
        }

        /// <summary>Gives a column without a caption its property's name.</summary>
        private void ApplyColumnAppearance(GridColumn column) => column.Caption = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;

        /// <summary>Whether a host filter may name the category: walls and floors.</summary>
        private static bool IsHostCategory(string category) => category == "Walls" || category == "Floors";

        /// <summary>Whether a run filter may name the category: pipes, ducts, conduits and cable trays.</summary>
        private static bool IsRunCategory(string category) => category == "Pipes" || category == "Ducts" || category == "Conduits" || category == "Cable Trays";
    }
}

namespace alleBex
{
    /// <summary>The presenter of one of the rule editor's grids; the editor declares one for each grid, and fills its grids itself.</summary>
    internal class SleevePresenter
    {
    }
}
