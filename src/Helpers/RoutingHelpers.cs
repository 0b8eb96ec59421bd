// Small helpers of the multi-run routing.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using alleBex.Core.Revit.MultiRun;

namespace alleBex
{
    internal static class SelectLengths
    {
        internal static IEnumerable<double> Of(List<ConnectedElement> parts, int unused) => parts.Select(part => part.length());
    }

    internal static class GeometryHelpers
    {
        /// <summary>Shows in the debug output the view that a segment filter was made in.</summary>
        internal static void visualize(ConnectorHelpers helper, ConnectorHelpers.ConnectorFilters filters) =>
            System.Diagnostics.Debug.WriteLine(nameof(visualize) + ": " + helper.ActiveView?.Name);
    }
}
