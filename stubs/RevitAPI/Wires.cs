// Stand-in for the host's API (Autodesk.Revit.DB.Electrical wires and cable trays): a wire is a run drawn in a view
// between two points, whose end connectors connect to the connectors that it is drawn to; a cable tray is a straight
// run between two points with an end connector at each. The stand-in keeps their two ends (no vertices between them),
// a wire's view and their connections, and draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>How a wire runs between its vertices.</summary>
    public enum WiringType
    {
        Chamfer = 0,
        Arc = 1
    }

    /// <summary>A cable tray run (the model file's Class="CableTray").</summary>
    public class CableTray : MEPCurve
    {
        /// <summary>Draws a cable tray of the type <paramref name="typeId"/> from <paramref name="start"/> to <paramref name="end"/> on the level; needs an open transaction.</summary>
        public static CableTray Create(Document document, ElementId typeId, XYZ start, XYZ end, ElementId levelId)
        {
            document.RequireTransaction();
            var tray = new CableTray { Category = document.GetCategory("Cable Trays"), LevelId = levelId ?? ElementId.InvalidElementId };
            tray.Location = new LocationCurve(Line.CreateBound(start, end)) { Owner = tray };
            document.AddNew(tray);
            tray.ConnectorList.AddRange(new[] { start, end }.Select((p, i) => new Connector(tray, i, ConnectorType.End, p) { Domain = Domain.DomainCableTrayConduit }));
            return tray;
        }
    }

    /// <summary>A wire (the model file's Class="Wire").</summary>
    public class Wire : MEPCurve
    {
        /// <summary>
        /// Draws a wire in the view <paramref name="viewId"/> from the first of <paramref name="vertexPoints"/> to the last,
        /// or from and to the connectors given, which its end connectors then connect to; needs an open transaction.
        /// </summary>
        public static Wire Create(Document document, ElementId wireTypeId, ElementId viewId, WiringType wiringType, IList<XYZ> vertexPoints, Connector startConnectorTo, Connector endConnectorTo)
        {
            if (vertexPoints == null || vertexPoints.Count < 2)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("A wire needs two vertices at least.", nameof(vertexPoints));
            }
            document.RequireTransaction();
            XYZ start = startConnectorTo?.Origin ?? vertexPoints[0];
            XYZ end = endConnectorTo?.Origin ?? vertexPoints[vertexPoints.Count - 1];
            var wire = new Wire { Category = document.GetCategory("Wires"), OwnerViewId = viewId ?? ElementId.InvalidElementId };
            wire.Location = new LocationCurve(Line.CreateBound(start, end)) { Owner = wire };
            document.AddNew(wire);
            wire.ConnectorList.Add(new Connector(wire, 0, ConnectorType.End, start) { Domain = Domain.DomainElectrical });
            wire.ConnectorList.Add(new Connector(wire, 1, ConnectorType.End, end) { Domain = Domain.DomainElectrical });
            startConnectorTo?.ConnectTo(wire.ConnectorList[0]);
            endConnectorTo?.ConnectTo(wire.ConnectorList[1]);
            return wire;
        }
    }
}
