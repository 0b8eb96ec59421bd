// Stand-in for the host's API (Autodesk.Revit.DB.Electrical wires): a wire is a run drawn in a view between two
// points, whose end connectors connect to the connectors that it is drawn to. The stand-in keeps its two ends (no
// vertices between them), its view and its connections, and draws nothing.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Electrical
{
    /// <summary>How a wire runs between its vertices.</summary>
    public enum WiringType
    {
        Chamfer = 0,
        Arc = 1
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
