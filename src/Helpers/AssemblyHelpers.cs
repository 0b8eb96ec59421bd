// Small helpers of the assembly edit.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    internal static class ElementRelations
    {
        /// <summary>The elements that the connectors of <paramref name="element"/> that <paramref name="predicate"/> takes are connected to.</summary>
        internal static IEnumerable<Element> GetConnected(Element element, Func<Connector, bool> predicate) =>
            ElementQueries.GetConnectors(element).Where(predicate).SelectMany(c => c.AllRefs.Cast<Connector>()).Select(c => c.Owner).Where(o => o.Id != element.Id).Distinct().ToList();
    }

    internal static class ConnectorFilterCache
    {
        internal static Func<Connector, bool> Predicate => connector => connector.ConnectorType == ConnectorType.End || connector.ConnectorType == ConnectorType.Curve;
    }
}
