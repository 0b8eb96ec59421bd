using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Newtonsoft.Json;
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

        /// <summary>The title sheet template that a spool with none of its own is given.</summary>
        public string DefaultAssignment { get; set; } = "";
    }

    /// <summary>The conditions of the spools and packages, each with its colour, as the spool sheet panel collected them.</summary>
    [Serializable]
    internal class SpoolingConfigurationData : ConfigurationDataBase, IConditionColorSource
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("8d2b4f17-6c3e-4a90-b5d1-0e7f3a9c2b64");

        internal override string RevitFieldName => "SpoolingConfigurationData";

        internal override string DefaultConfigurationData => new SpoolingConfigurationData().Json;

        internal override IDocumentSource CreateEditor() => null;

        /// <summary>The conditions, in order.</summary>
        public List<ConditionColor> Conditions { get; set; } = new List<ConditionColor>();

        [JsonIgnore]
        public INamedColor[] Items => Conditions.ToArray();

        [JsonIgnore]
        public INamedColor[] ConditionColors => Items;

        [JsonIgnore]
        public string Name => RevitFieldName;

        /// <summary>Keeps the colours of <paramref name="values"/> that are known, and gives the new ones theirs.</summary>
        public void Load(IEnumerable<string> values) =>
            Conditions = values.Select((v, i) => Conditions.FirstOrDefault(c => c.Name == v) ?? new ConditionColor { Name = v, ColorValue = ColorTranslator.ToHtml(Palette[i % Palette.Length]) }).ToList();

        /// <summary>As <see cref="Load"/>.</summary>
        public void SetConditions(string[] values) => Load(values);

        private static readonly Color[] Palette = { Color.LightGreen, Color.LightSkyBlue, Color.Khaki, Color.LightPink, Color.Plum, Color.LightSalmon };
    }

    /// <summary>A condition and its colour.</summary>
    [Serializable]
    internal class ConditionColor : INamedColor
    {
        public string Name { get; set; }

        /// <summary>The colour as HTML text, such as #90EE90.</summary>
        public string ColorValue { get; set; }

        [JsonIgnore]
        public Color Color => ColorTranslator.FromHtml(ColorValue);
    }
}
