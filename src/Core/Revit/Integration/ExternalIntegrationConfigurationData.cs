using System;
using System.Collections.Generic;
using System.Linq;
using alleBex.Core.Revit.Framework;
using Newtonsoft.Json;

namespace alleBex.Core.Revit.Integration
{
    /// <summary>Which way an integration's values go.</summary>
    public enum IntegrationDirection
    {
        Export,
        Import
    }

    /// <summary>Which elements an integration reads.</summary>
    public enum SelectionScope
    {
        Selection,
        ActiveView,
        Model
    }

    /// <summary>Which elements beside the chosen ones an integration also reads.</summary>
    public enum ExpansionOption
    {
        None,
        Nested,
        Connected
    }

    /// <summary>One column of an integration's table, and the parameter that it is read from or written to.</summary>
    public class ExternalIntegrationFieldDefinition
    {
        /// <summary>The column's place among the table's columns.</summary>
        public int FieldOrderId { get; set; }
        public string ColumnName { get; set; } = "";
        public string Description { get; set; } = "";
        public string ParameterName { get; set; } = "";
        public bool UseDisplayValue { get; set; }
        public bool IsTypeScope { get; set; }
        public bool IsInstanceScope { get; set; } = true;
        public bool IsBuiltInScope { get; set; }
        public bool IsSharedScope { get; set; }
        public bool IsVisible { get; set; } = true;
    }

    /// <summary>One integration with another tool: the elements that it reads, and its table's columns.</summary>
    public class ExternalIntegrationDefinition
    {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";

        /// <summary>The filter of the elements that the integration reads; none reads all in its scope.</summary>
        public SelectionFilter.SelectionFilter SelectionFilter { get; set; }
        public IntegrationDirection Direction { get; set; }
        public SelectionScope SelectionScope { get; set; }
        public ExpansionOption ExpansionOption { get; set; }

        /// <summary>The name of the list of columns that the other tool offers (a key of the field choices).</summary>
        public string ColumnNameSelectionList { get; set; } = "";

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public ExternalIntegrationFieldDefinition[] ToolFields { get; set; } = { };
    }

    /// <summary>The document's integrations with other tools.</summary>
    public class ExternalIntegrationConfigurationData : ConfigurationDataBase
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("c4e7a1d2-8b35-4f96-9e0a-2d6b5f3c7a18");

        internal override string RevitFieldName => nameof(ExternalIntegrationConfigurationData);

        internal override string DefaultConfigurationData => new ExternalIntegrationConfigurationData().Json;

        internal override IDocumentSource CreateEditor() => new ExternalIntegrationConfigView();

        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<ExternalIntegrationDefinition> Definitions { get; set; } = new List<ExternalIntegrationDefinition>();

        /// <summary>The name that the editor shows.</summary>
        public string GetName() => "External Integrations";
    }

    /// <summary>The column lists that other tools offer, from the add-in's file of them.</summary>
    internal static class ExternalIntegrationHelper
    {
        private static Dictionary<string, string[]> choices;

        /// <summary>Each list's name, with its columns' names.</summary>
        internal static Dictionary<string, string[]> GetFieldChoicesUIDictionary() =>
            choices ?? (choices = JsonConvert.DeserializeObject<Dictionary<string, string[]>>(TextFile.GetResourceFileContents(typeof(ExternalIntegrationHelper), "alleBex.Resources.ExternalIntegrationFieldChoices.json")));

        /// <summary>Whether the field's column is one that a tool's list offers.</summary>
        internal static bool IsChoiceField(ExternalIntegrationFieldDefinition field) => GetFieldChoicesUIDictionary().Values.Any(names => names.Contains(field.ColumnName));
    }
}
