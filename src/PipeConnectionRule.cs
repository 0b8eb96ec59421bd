using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>Pipes, fittings, accessories and fixtures connect by their free piping connectors, unless both flow the same way.</summary>
    internal sealed class PipeConnectionRule : ConnectorCompatibilityRule
    {
        internal override HashSet<BuiltInCategory> AllowedCategories { get; } = new HashSet<BuiltInCategory>
        {
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_PipeAccessory,
            BuiltInCategory.OST_PlumbingFixtures
        };

        internal override bool AreCompatible(Connector first, Connector second) =>
            first.IsPipeConnector() && second.IsPipeConnector()
            && (first.Direction == FlowDirectionType.Bidirectional || second.Direction == FlowDirectionType.Bidirectional || first.Direction != second.Direction);

        /// <summary>Two free connectors of different elements of <paramref name="document"/>.</summary>
        protected internal override bool AreCompatibleInDocument(Connector first, Connector second, Document document) =>
            ElementQueries.AreFreeOnDifferentElements(first, second, document);
    }
}
