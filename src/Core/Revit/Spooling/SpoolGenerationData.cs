using System;
using alleBex.Core.Revit.Framework;

namespace alleBex.Core.Revit.Spooling
{
    /// <summary>
    /// How prefab packages are made: the parameter of the elements that holds their package's number, the first
    /// number, and the sheets of the packages.
    /// </summary>
    [Serializable]
    public class SpoolGenerationData : ConfigurationDataBase
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("3f6c0e9a-52b1-4d7e-9a4c-2b8e1d6f7a35");

        internal override string RevitFieldName => "SpoolGenerationData";

        internal override string DefaultConfigurationData => new SpoolGenerationData().Json;

        internal override IDocumentSource CreateEditor() => null;

        /// <summary>The text parameter of the elements that holds the number of their package.</summary>
        public string PackageParameter { get; set; } = "Package";

        /// <summary>The first package number: a prefix and a number, such as P-001.</summary>
        public string FirstNumber { get; set; } = "P-001";

        /// <summary>The title block type of the packages' sheets.</summary>
        public string TitleBlock { get; set; } = "";

        /// <summary>Whether each new package gets its sheet.</summary>
        public bool GenerateSheets { get; set; }

        /// <summary>Whether the new packages' sheets are opened.</summary>
        public bool OpenSheets { get; set; }
    }

    /// <summary>The source of the packages' conditions and their colours.</summary>
    internal interface IItemSource2
    {
    }
}
