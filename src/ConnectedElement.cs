using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// A picked part of a run, between its two end connectors: where it starts (point) and ends (endPoint), the way
    /// it runs from the one to the other, and the group of parts that it is routed with (its element's id at first).
    /// </summary>
    internal class ConnectedElement
    {
        internal readonly Element element;
        internal readonly Connector connector;
        internal readonly Connector endConnector;
        internal readonly XYZ point;
        internal readonly XYZ endPoint;
        internal readonly XYZ direction;

        /// <summary>The group of parts that the part is routed with.</summary>
        internal int groupId;

        /// <summary>Whether the part runs along the line that it was extended on.</summary>
        internal bool extended;

        internal ConnectedElement(Element element, Connector connector, Connector endConnector)
        {
            this.element = element;
            this.connector = connector;
            this.endConnector = endConnector;
            point = connector?.Origin;
            endPoint = endConnector?.Origin;
            direction = point != null && endPoint != null ? (endPoint - point).Normalize() : null;
            groupId = element.Id.IntegerValue;
        }

        internal XYZ Direction => direction;

        internal double length() => point.DistanceTo(endPoint);

        /// <summary>The part turned, when it runs against <paramref name="towards"/>, so that it runs along it.</summary>
        internal ConnectedElement project(XYZ towards) =>
            direction.DotProduct(towards) < 0 ? new ConnectedElement(element, endConnector, connector) { groupId = groupId } : this;
    }

    /// <summary>A run's size between two values, as the range filters test it.</summary>
    internal class SegmentCandidate
    {
        internal double Value { get; set; }

        internal double Diameter { get; set; }
    }

    /// <summary>The key of a routed entry.</summary>
    internal struct RouteKey
    {
    }

    /// <summary>How pipes are routed around an obstacle.</summary>
    internal enum GoAroundMode
    {
        None = 0
    }

    /// <summary>A toggle of three states.</summary>
    internal enum ToggleState
    {
        Off = 0,
        On = 1,
        Indeterminate = 2
    }
}

namespace alleBex.Core.Revit.MultiRun
{
    /// <summary>What a multi-run routing does.</summary>
    internal enum MultiRunActionModes
    {
        Route = 0
    }
}
