using System;
using System.Collections.Generic;
using alleBex.Core.Revit.Framework;

namespace alleBex.Core.Revit.RunAlignment
{
    /// <summary>
    /// The piping trade's run alignment configuration: the centre-to-centre spacing of two pipes, by the larger
    /// outer diameter, in inches.
    /// </summary>
    internal class PipeRunAlignmentConfigurationData : RunAlignmentConfigurationDataBase
    {
        internal override Guid RevitStorageSchemaGuid => new Guid("3f6c1e52-9a4d-4b7e-8c21-5d0a7e9b4f13");

        internal override string DefaultConfigurationData => new PipeRunAlignmentConfigurationData().Json;

        internal override IDocumentSource CreateEditor() => null;

        /// <summary>The spacing (inches) by the larger outer diameter (inches).</summary>
        public Dictionary<double, double> SpacingByDiameter { get; set; } = new Dictionary<double, double>();

        /// <summary>The spacing (feet) for the two diameters (feet); KeyNotFoundException for a diameter that the table lacks.</summary>
        protected internal override double GetTradeSizeSpacing(double size1, double size2) =>
            SpacingByDiameter[Math.Round(Math.Max(size1, size2) * 12, 3)] / 12;
    }
}
