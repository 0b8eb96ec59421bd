using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>The connectors of <paramref name="element"/>: a family instance's MEP model's, or a pipe's or duct's own; none for another element.</summary>
        internal static IEnumerable<Connector> GetConnectors(Element element) =>
            ((element as FamilyInstance)?.MEPModel?.ConnectorManager ?? (element as MEPCurve)?.ConnectorManager)?.Connectors.Cast<Connector>().ToList()
            ?? new List<Connector>();

        /// <summary>As <see cref="GetConnectors"/>.</summary>
        internal static IEnumerable<Connector> Connectors(Element element) => GetConnectors(element);

        /// <summary>Whether <paramref name="element"/> is a fixture: a family instance with connectors.</summary>
        internal static bool IsFixture(Element element) => element is FamilyInstance && GetConnectors(element).Any();

        /// <summary>As <see cref="GetIds"/>.</summary>
        internal static IEnumerable<ElementId> ElementIds(IEnumerable<Element> elements) => GetIds(elements);

        /// <summary>The connector of <paramref name="owner"/> that <paramref name="connector"/> is, as <paramref name="view"/> (any view when null) shows it.</summary>
        internal static Connector ResolveConnector(Element owner, Connector connector, View view) =>
            GetConnectors(owner).FirstOrDefault(c => c.Id == connector.Id) ?? connector;

        /// <summary>The built-in category of <paramref name="element"/>.</summary>
        internal static BuiltInCategory GetCategory(Element element) => (BuiltInCategory)(element.Category?.Id.IntegerValue ?? (int)BuiltInCategory.INVALID);

        /// <summary>The connectors of <paramref name="element"/> that are connected to none.</summary>
        internal static IEnumerable<Connector> GetOpenConnectors(this Element element) => GetConnectors(element).Where(c => !c.IsConnected);

        /// <summary>Whether the two are free connectors of different elements of <paramref name="document"/>.</summary>
        internal static bool AreFreeOnDifferentElements(Connector first, Connector second, Document document) =>
            first.Owner.Document == document && second.Owner.Document == document && first.Owner.Id != second.Owner.Id && !first.IsConnected && !second.IsConnected;

        /// <summary>Whether <paramref name="connector"/> carries piping.</summary>
        internal static bool IsPipeConnector(this Connector connector) => connector.Domain == Domain.DomainPiping;

        /// <summary>Which way <paramref name="connector"/>'s flow goes.</summary>
        internal static FlowDirectionType GetDirection(this Connector connector) => connector.Direction;
    }
}
