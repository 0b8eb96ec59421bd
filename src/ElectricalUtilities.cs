using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace alleBex
{
    /// <summary>
    /// Connects sensors to accessory panels: the panels are centred over the sensors, then each sensor is wired from a
    /// free connector to a free connector of the nearest panel, and from its next free connector down to the base, the
    /// point under the panels' centre at the sensor's level.
    /// </summary>
    internal sealed class ElectricalUtilities
    {
        private readonly IConnectorMatcher matcher;
        private readonly Document document;
        private readonly Element[] sensors;
        private readonly Element[] panels;

        internal ElectricalUtilities(IConnectorMatcher matcher, Document document, Element[] sensors, Element[] panels)
        {
            this.matcher = matcher;
            this.document = document;
            this.sensors = sensors;
            this.panels = panels;
        }

        /// <summary>The sensors' connector that is wired first: found, or picked by the user.</summary>
        internal Connector SensorConnector { get; set; }

        /// <summary>The panels' connector that is wired first: found, or picked by the user.</summary>
        internal Connector PanelConnector { get; set; }

        /// <summary>The panels' centre, once they are centred over the sensors.</summary>
        internal XYZ CenterPoint { get; private set; }

        /// <summary>Moves the panels so that their centre stands over the sensors' (in one transaction), and finds a free connector of each side.</summary>
        internal void TransformCenterPointOfAccessoryPanels()
        {
            XYZ sensorsCenter = sensors.Length > 0 ? Center(sensors) : Center(panels);
            XYZ panelsCenter = Center(panels);
            XYZ move = new XYZ(sensorsCenter.X - panelsCenter.X, sensorsCenter.Y - panelsCenter.Y, 0);
            if (!move.IsAlmostEqualTo(XYZ.Zero))
            {
                ElementQueries.RunInTransaction(document, "Centre the panels", () => panels.Where(p => p.Location != null).ToList().ForEach(p => p.Location.Move(move)));
            }
            CenterPoint = panelsCenter + move;
            SensorConnector = FreeConnectors(sensors).FirstOrDefault();
            PanelConnector = FreeConnectors(panels).FirstOrDefault();
        }

        /// <summary>Wires each sensor to the panels' connector while it is free, else to the nearest free panel connector that the rule takes, in one transaction; a sensor without one stops the run.</summary>
        internal void CreateRunFromSensorToPP()
        {
            ElementQueries.RunInTransaction(document, "Wire the sensors to the panels", () =>
            {
                foreach (Element sensor in sensors)
                {
                    Connector from = SensorConnector != null && SensorConnector.Owner.Id == sensor.Id && !SensorConnector.IsConnected ? SensorConnector : FreeConnectors(new[] { sensor }).FirstOrDefault()
                        ?? throw new CommandException(sensor.Name + ": no free connector.");
                    Connector to = PanelConnector != null && !PanelConnector.IsConnected ? PanelConnector : FreeConnectors(panels).OrderBy(c => c.Origin.DistanceTo(from.Origin))
                        .FirstOrDefault(c => matcher.CanConnect(new ElementConnection(sensor, from), new ElementConnection(c.Owner, c)))
                        ?? throw new CommandException(sensor.Name + ": no free panel connector.");
                    Wire.Create(document, ElementId.InvalidElementId, document.ActiveView?.Id, WiringType.Chamfer, new[] { from.Origin, to.Origin }, from, to);
                }
            });
        }

        /// <summary>Wires each sensor's next free connector down to the base, in one transaction.</summary>
        internal void CreateRunFromSensorToBase()
        {
            ElementQueries.RunInTransaction(document, "Wire the sensors to the base", () =>
            {
                foreach (Element sensor in sensors)
                {
                    Connector from = FreeConnectors(new[] { sensor }).FirstOrDefault();
                    if (from != null)
                    {
                        double baseElevation = (document.GetElement(sensor.LevelId) as Level)?.Elevation ?? 0;
                        Wire.Create(document, ElementId.InvalidElementId, document.ActiveView?.Id, WiringType.Chamfer, new[] { from.Origin, new XYZ(CenterPoint.X, CenterPoint.Y, baseElevation) }, from, null);
                    }
                }
            });
        }

        private static IEnumerable<Connector> FreeConnectors(IEnumerable<Element> elements) =>
            elements.SelectMany(e => e.GetOpenConnectors()).Where(c => c.Domain == AddinContext.ConnectorDomain);

        private static XYZ Center(Element[] elements)
        {
            XYZ[] points = elements.Select(e => (e.Location as LocationPoint)?.Point).Where(p => p != null).ToArray();
            return points.Length == 0 ? XYZ.Zero : new XYZ(points.Average(p => p.X), points.Average(p => p.Y), points.Average(p => p.Z));
        }
    }
}
