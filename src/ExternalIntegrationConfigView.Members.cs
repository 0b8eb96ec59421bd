using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Integration;
using BuiltInCategory = Autodesk.Revit.DB.BuiltInCategory;

namespace alleBex
{
    internal partial class ExternalIntegrationConfigView : SelectionFilterFormBase, IConfigurable<ExternalIntegrationConfigurationData>, IDocumentSource
    {
        /// <summary>The column names of the focused integration's list, which its columns' names are picked from.</summary>
        private string[] fieldChoices = { };

        internal ExternalIntegrationConfigView()
        {
            InitializeComponent();
        }

        /// <summary>The integrations that the editor edits.</summary>
        internal ExternalIntegrationConfigurationData ConfigurationData { get; private set; } = new ExternalIntegrationConfigurationData();

        /// <summary>The focused integration; null when none is.</summary>
        internal ExternalIntegrationDefinition Definition { get; private set; }

        /// <summary>The focused integration's columns, as the columns' grid holds them.</summary>
        internal List<ExternalIntegrationFieldDefinition> FieldDefinitions =>
            fieldsGridControl.DataSource as List<ExternalIntegrationFieldDefinition> ?? new List<ExternalIntegrationFieldDefinition>();

        /// <summary>Whether a column can be added: an integration is focused.</summary>
        private bool IsNewRowAllowed => Definition != null;

        ExternalIntegrationConfigurationData IConfigurable<ExternalIntegrationConfigurationData>.Configuration
        {
            get
            {
                bandedGridView.UpdateCurrentRow();
                gridView.UpdateCurrentRow();
                return ConfigurationData;
            }
            set => ConfigurationData = value;
        }

        public string Title => GetDisplayName();

        public Stream Content => null;

        public string Path => null;

        public Action SaveToRevit { get; set; }

        /// <summary>Nothing is kept outside the document: the integrations are stored by <see cref="SaveToRevit"/>.</summary>
        public void Save()
        {
        }

        /// <summary>Shows the columns of the integration at <paramref name="rowHandle"/>, and the column names that its list offers.</summary>
        private void UpdateFieldChoicePickList(int rowHandle)
        {
            bandedGridView.UpdateCurrentRow();
            Definition = gridView.GetRow(rowHandle) as ExternalIntegrationDefinition;
            BindFieldDefinitions(Definition ?? new ExternalIntegrationDefinition());
            fieldChoices = Definition != null && ExternalIntegrationHelper.GetFieldChoicesUIDictionary().TryGetValue(Definition.ColumnNameSelectionList ?? "", out string[] names) ? names : new string[0];
            UpdateEditState(Definition != null);
            RefreshRowCount(gridView.RowCount);
        }

        /// <summary>Marks the editor's title when its integrations have changed since it opened.</summary>
        private void DataChanged(bool changed) => Text = GetDisplayName() + (changed ? " *" : "");

        /// <summary>The columns' grid takes edits only while an integration is focused.</summary>
        private void UpdateEditState(bool editable) => bandedGridView.OptionsBehavior.Editable = editable && Definition != null;

        private void RefreshRowCount(int count) => rowCountLabel.Text = count + " integrations";

        private static string FormatCategory(BuiltInCategory category) => category.ToString();

        private static string PassThrough(string text) => text;

        /// <summary>A column's name is picked from its integration's list.</summary>
        private void OnCustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == columnNameColumn)
            {
                var choices = new RepositoryItemComboBox();
                choices.Items.AddRange(fieldChoices);
                e.RepositoryItem = choices;
            }
        }

        /// <summary>Where the integration's list offers no names, a column's name is written.</summary>
        private void OnCustomRowCellEditLookup(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column == columnNameColumn && fieldChoices.Length == 0)
            {
                e.RepositoryItem = new RepositoryItemTextEdit();
            }
        }
    }
}
