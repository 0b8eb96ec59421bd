// The obfuscator's helpers of the multi-run routing: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using alleBex.Core.Revit.MultiRun;

namespace alleBex
{
    internal static class Auditor
    {
        internal static Element Invoke(ConnectedElement part) => part.element;
    }

    internal static class OriginGetter
    {
        internal static XYZ Invoke(ConnectedElement part) => part.point;
    }

    internal static class ConstantGroup004
    {
        internal static double Invoke(ConnectedElement part) => part.length();
    }

    internal static class ElementIdReader
    {
        internal static int Invoke(ConnectedElement part) => part.groupId;
    }

    internal static class SelfHolder0032
    {
        internal static void Invoke(ConnectedElement part, int groupId) => part.groupId = groupId;
    }

    internal static class ConnectionValidator
    {
        internal static bool Invoke(ConnectedElement part) => part.endConnector != null;
    }

    internal static class NimbusCase
    {
        internal static bool Invoke(ConnectedElement part) => part.endConnector.IsConnected;
    }

    internal static class Anchor004
    {
        internal static bool Invoke(ConnectedElement part) => part.extended;
    }

    internal static class SingletonHolder204
    {
        internal static double Invoke(SegmentCandidate candidate) => candidate.Value;
    }

    internal static class DiameterReader
    {
        internal static double Invoke(SegmentCandidate candidate) => candidate.Diameter;
    }

    internal static class ListCounter
    {
        internal static int Invoke(List<ConnectedElement> parts) => parts.Count;
    }

    internal static class SumValues
    {
        internal static double Invoke(IEnumerable<double> values) => values.Sum();
    }

    internal static class SelectLengths
    {
        internal static IEnumerable<double> Invoke(List<ConnectedElement> parts, int unused) => parts.Select(part => part.length());
    }

    internal static class SharedDelegatesFactory
    {
        internal static ConnectorHelpers.ConnectorFilters.SharedDelegates Call() => new ConnectorHelpers.ConnectorFilters.SharedDelegates();
    }

    internal static class DelegateCacheFactory
    {
        internal static ConnectorHelpers.DelegateCache Call() => new ConnectorHelpers.DelegateCache();
    }

    internal static class OwnerViewGetter
    {
        internal static View Call(ConnectorHelpers owner) => owner.ActiveView;
    }

    internal static class InstanceHolder0120
    {
        internal static List<List<ConnectedElement>> Call(ConnectorHelpers owner) => owner.OneBranch;
    }

    internal static class SingletonHolder37
    {
        internal static ConnectorHelpers.ConnectorFilters Call(ConnectorHelpers owner) => owner.LocationValidatorObj;
    }

    internal static class CancelChecker
    {
        internal static bool Call(ConnectorHelpers owner) => owner.ShouldCancel;
    }

    internal static class SettingsGetter
    {
        internal static RunSettings Call(ConnectorHelpers owner) => owner.MultiRunConfigurationData;
    }

    internal static class ModeReader
    {
        internal static MultiRunActionModes Call(RunSettings settings) => settings.ActionMode;
    }

    internal static class InstanceHolder063
    {
        internal static System.Drawing.Color Call(int red, int green, int blue) => System.Drawing.Color.FromArgb(red, green, blue);
    }

    internal static class Holder1202
    {
        internal static IntersectionResult Invoke(Line line, XYZ point) => line.Project(point);
    }

    internal static class Dune
    {
        internal static double Invoke(IntersectionResult result) => result.Distance;
    }

    internal static class Holder53
    {
        internal static double Invoke(IntersectionResult result) => result.Parameter;
    }

    internal static class LineConverter
    {
        internal static Line Invoke(Line line) => Line.CreateUnbound(line.Origin, line.Direction);
    }

    internal static class PointHolder
    {
        /// <summary>What a cancelled point pick gives: no point.</summary>
        internal static XYZ Point => null;
    }

    internal static class GeometryHelpers
    {
        /// <summary>Shows in the debug output the view that a segment filter was made in.</summary>
        internal static void visualize(ConnectorHelpers helper, ConnectorHelpers.ConnectorFilters filters) =>
            System.Diagnostics.Debug.WriteLine(nameof(visualize) + ": " + helper.ActiveView?.Name);
    }

    internal static class CategoryMatcher
    {
        internal static bool Matches(BuiltInCategory category, Element element) => ElementQueries.GetCategory(element) == category;
    }

    internal static class InstanceHolder02
    {
        internal static BuiltInCategory Call() => BuiltInCategory.OST_PipeInsulations;
    }

    internal static class CategoryHolder1
    {
        internal static BuiltInCategory Call() => BuiltInCategory.OST_PipeCurveInsulation;
    }

    internal static class CategoryHolder2
    {
        internal static BuiltInCategory Call() => BuiltInCategory.OST_Wire;
    }

    internal static class CategoryHolder3
    {
        internal static BuiltInCategory Call() => BuiltInCategory.OST_ElectricalCircuit;
    }

    internal static class ConnectorArrayLength
    {
        internal static int GetLength(Connector[] connectors) => connectors.Length;
    }

    internal static class Holder0483
    {
        internal static XYZ Invoke(Connector connector) => connector.Origin;
    }

    internal static class CobaltCase
    {
        internal static XYZ Call(XYZ first, XYZ second) => first - second;
    }

    internal static class SingletonHolder0613
    {
        internal static void Invoke(Plane plane, XYZ point, ref UV uv, ref double distance) => plane.Project(point, out uv, out distance);
    }

    internal static class UVGetter
    {
        internal static double Invoke(UV point) => UCoordinateReader.Invoke(point);
    }

    internal static class InstanceHolder1159
    {
        internal static double Call(double value) => Math.Abs(value);
    }

    internal static class VectorOperation
    {
        internal static XYZ Invoke(XYZ first, XYZ second) => first.CrossProduct(second);
    }

    internal static class SingletonHolder004
    {
        internal static ElementExtensions.ConnectorComparers Call() => new ElementExtensions.ConnectorComparers();
    }

    internal static class InstanceHolder693
    {
        internal static int Call(RunSettings settings) => settings.ServiceId;
    }

    internal static class InstanceHolder333
    {
        internal static (FabricationServiceButton, int) Call(RunSettings settings) => settings.ServiceButton;
    }

    internal static class RunExecutor
    {
        /// <summary>The run takes the placement of the service: its name; none when the service is not loaded.</summary>
        internal static void Call(RunSettings settings, FabricationService service) => settings.PlacementType = service?.Name;
    }
}
