using System;
using System.Collections.Generic;
using alleBex.Core.Revit.Framework;
using Newtonsoft.Json;

namespace alleBex.Core.Revit.Sleeves
{
    /// <summary>
    /// The document's sleeve rules: the sleeve placement rules, the box-out rules, and the insulation parameters
    /// that every rule reads.
    /// </summary>
    public class SleevesConfigurationData : ConfigurationDataBase
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("6e1d9b34-2f7a-4c85-a0e3-9b4c7d21f5a8");

        internal override string RevitFieldName => nameof(SleevesConfigurationData);

        internal override string DefaultConfigurationData => new SleevesConfigurationData().Json;

        internal override IDocumentSource CreateEditor() => new SleevePlacementGridBuilder();

        public List<SleevePlacementDefinition> SleevesPlacementDefinition { get; set; } = new List<SleevePlacementDefinition>();

        public List<BoxOutPlacementDefinition> BoxOutSleevesPlacementDefinition { get; set; } = new List<BoxOutPlacementDefinition>();

        /// <summary>The names of the parameters that hold a run's insulation thickness; a stored list replaces the default one.</summary>
        [JsonProperty(ObjectCreationHandling = ObjectCreationHandling.Replace)]
        public List<string> CommonInsulationParameters { get; set; } = new List<string> { "Insulation Thickness" };
    }

    /// <summary>The sleeve that the placement dialog, or a rule, gives: its family and type, and how it is sized.</summary>
    public class ManualSleeveParameters
    {
        public string Description { get; set; }
        public string FamilyName { get; set; }
        public string FamilyType { get; set; }
        public bool EvaluateInsulation { get; set; }
        public double IncrementWidthValue { get; set; }
        public double IncrementHeightValue { get; set; }

        /// <summary>Whether the runs through one host may share one sleeve.</summary>
        public bool AllowGrouping { get; set; }

        public static ManualSleeveParameters GetDefaults() => new ManualSleeveParameters();
    }

    /// <summary>How a rule's width increment is given.</summary>
    public enum IncrementByOption
    {
        IncrementByValue,
        IncrementByIndex
    }

    /// <summary>What a box-out is associated with.</summary>
    public enum BoxOutAssociationMethod
    {
        None
    }

    /// <summary>How the runs of one box-out are gathered: by their centre lines, or edge to edge where they intersect.</summary>
    public enum SleevePlacementType
    {
        Centerline,
        Intersect
    }
}
