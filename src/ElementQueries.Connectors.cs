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

        /// <summary>Whether <paramref name="element"/> is a fixture: a family instance with connectors.</summary>
        internal static bool IsFixture(Element element) => element is FamilyInstance && GetConnectors(element).Any();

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

        /// <summary>Whether <paramref name="element"/> has connectors.</summary>
        internal static bool HasConnectors(Element element) => GetConnectors(element).Any();

        /// <summary>Whether <paramref name="connector"/> is connected to another.</summary>
        internal static bool IsConnected(Connector connector) => connector.IsConnected;

        /// <summary>The length of <paramref name="element"/>'s location curve; 0 for an element with none.</summary>
        internal static double GetLength(Element element, View view) =>
            element.Location is LocationCurve location ? location.Curve.GetEndPoint(0).DistanceTo(location.Curve.GetEndPoint(1)) : 0;

        /// <summary>Whether <paramref name="element"/> is gone: null, or no longer in its document.</summary>
        internal static bool IsInvalid(Element element) => element == null || !element.IsValidObject;

        /// <summary>The fabrication service <paramref name="serviceId"/> that the document's configuration has loaded; null when it has none.</summary>
        internal static FabricationService CreateService(Document document, int serviceId, (FabricationServiceButton, int) serviceButton, ToggleState state) =>
            FabricationConfiguration.GetFabricationConfiguration(document).GetAllLoadedServices().FirstOrDefault(service => service.ServiceId == serviceId);

        /// <summary>The element that <paramref name="connector"/> belongs to.</summary>
        internal static Element GetConnectorOwner(Connector connector) => connector.Owner;

        /// <summary>Whether <paramref name="connector"/>'s flow goes out of its element.</summary>
        internal static bool CheckConnectorDirection(Connector connector) => connector.Direction == FlowDirectionType.Out;

        /// <summary>Whether <paramref name="element"/> is a family instance (a fitting, an accessory, equipment) rather than a run.</summary>
        internal static bool CheckConnectorValue(Element element) => element is FamilyInstance;

        /// <summary>
        /// The elements connected to <paramref name="element"/>'s connectors; with <paramref name="recursive"/>, on through
        /// theirs; with <paramref name="includeSelf"/>, the element too.
        /// </summary>
        internal static IEnumerable<Element> GetConnectedElements(Element element, bool includeSelf, bool recursive) =>
            Walk(element, includeSelf, recursive, e => GetConnectors(e).SelectMany(c => c.AllRefs.Cast<Connector>()).Select(c => c.Owner));

        /// <summary>
        /// The elements with a connector where <paramref name="element"/> has one, connected or not; with
        /// <paramref name="recursive"/>, on through theirs; with <paramref name="includeSelf"/>, the element too.
        /// </summary>
        internal static IEnumerable<Element> GetAdjacentElements(Element element, bool includeSelf, bool recursive) =>
            Walk(element, includeSelf, recursive, e => GetConnectors(e).SelectMany(c =>
                new FilteredElementCollector(e.Document).Where(o => o.Id != e.Id && GetConnectors(o).Any(oc => oc.Origin.IsAlmostEqualTo(c.Origin)))));

        private static IEnumerable<Element> Walk(Element element, bool includeSelf, bool recursive, System.Func<Element, IEnumerable<Element>> next)
        {
            var found = new List<Element> { element };
            for (int i = 0; i < found.Count && (recursive || i == 0); i++)
            {
                found.AddRange(next(found[i]).Where(e => found.All(f => f.Id != e.Id)).GroupBy(e => e.Id).Select(g => g.First()));
            }
            return includeSelf ? found : found.Skip(1);
        }
    }
}
