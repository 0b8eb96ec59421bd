using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>Electrical fixtures and equipment connect by their free electrical connectors.</summary>
    internal sealed class ElectricalConnectionRule : ConnectorCompatibilityRule
    {
        internal override HashSet<BuiltInCategory> AllowedCategories { get; } = new HashSet<BuiltInCategory>
        {
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_ElectricalEquipment
        };

        internal override bool AreCompatible(Connector first, Connector second) =>
            first.Domain == Domain.DomainElectrical && second.Domain == Domain.DomainElectrical;

        /// <summary>Two free connectors of different elements of <paramref name="document"/>.</summary>
        protected internal override bool AreCompatibleInDocument(Connector first, Connector second, Document document) =>
            ElementQueries.AreFreeOnDifferentElements(first, second, document);
    }
}
