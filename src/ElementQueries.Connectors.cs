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

        /// <summary>The built-in category of <paramref name="element"/>.</summary>
        internal static BuiltInCategory GetCategory(Element element) => (BuiltInCategory)(element.Category?.Id.IntegerValue ?? (int)BuiltInCategory.INVALID);

        /// <summary>The connectors of <paramref name="element"/> that are connected to none.</summary>
        internal static IEnumerable<Connector> GetOpenConnectors(this Element element) => GetConnectors(element).Where(c => !c.IsConnected);

        /// <summary>Whether <paramref name="connector"/> carries piping.</summary>
        internal static bool IsPipeConnector(this Connector connector) => connector.Domain == Domain.DomainPiping;

        /// <summary>Which way <paramref name="connector"/>'s flow goes.</summary>
        internal static FlowDirectionType GetDirection(this Connector connector) => connector.Direction;
    }
}
