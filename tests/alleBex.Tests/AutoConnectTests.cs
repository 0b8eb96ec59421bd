/*
 * The tests load two sensor instances at Z 8 and two instances named Panel at Z 4. Each has two
 * connectors; 41's are in the HVAC domain. The tests drive the electrical variant of the
 * auto-connect command through queued picks: the sensors, then the panel. They then count the
 * wires it creates and check where the panel ends up. One dialog appears per run and is closed or
 * answered.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class AutoConnectTests
    {
        /// <summary>
        /// Replacing "Sensor" with "Panel" renames only the Name attribute. Panels 40 and 41
        /// therefore use the same symbol 21 and the same category as the sensors.
        /// </summary>
        private const string Sensor = "Class='FamilyInstance' Category='Electrical Fixtures' Name='Sensor' Symbol='21' Level='1'";

        private static readonly string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='20' Class='Family' Category='Electrical Fixtures' Name='Sensor' />" +
            "<Element Id='21' Class='FamilySymbol' Category='Electrical Fixtures' Name='Sensor' Family='20' Active='true' />" +
            "<Element Id='30' " + Sensor + "><Point X='0' Y='0' Z='8' /><Connector Id='0' X='0' Y='0' Z='8' Domain='DomainElectrical' /><Connector Id='1' X='0.1' Y='0' Z='8' Domain='DomainElectrical' /></Element>" +
            "<Element Id='31' " + Sensor + "><Point X='4' Y='0' Z='8' /><Connector Id='0' X='4' Y='0' Z='8' Domain='DomainElectrical' /><Connector Id='1' X='4.1' Y='0' Z='8' Domain='DomainElectrical' /></Element>" +
            "<Element Id='40' " + Sensor.Replace("Sensor", "Panel") + "><Point X='10' Y='5' Z='4' /><Connector Id='0' X='10' Y='5' Z='4' Domain='DomainElectrical' /><Connector Id='1' X='10.2' Y='5' Z='4' Domain='DomainElectrical' /></Element>" +
            "<Element Id='41' " + Sensor.Replace("Sensor", "Panel") + "><Point X='10' Y='5' Z='4' /><Connector Id='0' X='10.5' Y='5' Z='4' Domain='DomainHvac' /><Connector Id='1' X='10' Y='5' Z='4' Domain='DomainHvac' /></Element>" +
            "</Model>";

        /// <summary>Runs the command on the queued picks, answering Yes to its question and cancelling the pick that follows.</summary>
        private static void Run(AddinHost host, params int[] picks)
        {
            // Each id becomes its own one-element pick, unlike the first test, which picks both
            // sensors at once.
            foreach (int id in picks)
            {
                Selection.QueuedPicks.Enqueue(new[] { new ElementId(id) });
            }
            HostSession.CloseDialogs(() => host.Run("AutoConnectCommand<ElectricalConnectionRule>"), form => form.DialogResult = DialogResult.Yes);
        }

        [Fact]
        public void ThePanelIsCentredOverTheSensorsAndEachSensorIsWiredToItAndToTheBase()
        {
            AddinHost host = HostSession.Start(Model);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(30), new ElementId(31) });
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(40) });
            Result result = Result.Failed;
            // Exactly one dialog must appear during the run; CloseDialogs returns how many it
            // closed.
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("AutoConnectCommand<ElectricalConnectionRule>")));
            Assert.Equal(Result.Succeeded, result);
            Wire[] wires = new FilteredElementCollector(host.Document).OfClass(typeof(Wire)).Cast<Wire>().ToArray();
            // Four wires for two sensors: each sensor is wired to the panel and to the base, as
            // the test name says.
            Assert.Equal(4, wires.Length);
            Assert.Equal(2, wires.Count(w => w.ConnectorManager.Connectors.Cast<Connector>().Any(c => c.AllRefs.Cast<Connector>().Any(r => r.Owner.Id.IntegerValue == 40))));
            // Sensors at X 0 and 4 give the midpoint X 2, Y 0. The panel keeps its own Z of 4
            // rather than the sensors' 8.
            Assert.True(((LocationPoint)host.Document.GetElement(new ElementId(40)).Location).Point.IsAlmostEqualTo(new XYZ(2, 0, 4)));
            host.Shutdown();
        }

        [Fact]
        public void AnEmptySensorPickLeavesThePanelAndAPanelWithoutAnElectricalConnectorIsWiredAtThePickedOne()
        {
            AddinHost host = HostSession.Start(Model);
            // Element 1 is a level, so the sensor pick yields no sensors, and panel 41 must stay
            // at its original point.
            Run(host, 1, 41);
            Assert.True(((LocationPoint)host.Document.GetElement(new ElementId(41)).Location).Point.IsAlmostEqualTo(new XYZ(10, 5, 4)));
            // The panel's connector nearest the pick (at the panel's point) is wired, not its first.
            Run(host, 30, 41, 41);
            // Panel 41 has no electrical connector. Its connector 0 is at X 10.5, and connector 1
            // lies on the panel's point, so only connector 1 may carry a wire.
            Connector[] panel = ((FamilyInstance)host.Document.GetElement(new ElementId(41))).MEPModel.ConnectorManager.Connectors.Cast<Connector>().ToArray();
            Assert.False(panel[0].IsConnected);
            // Single also proves that exactly one connector joins the panel's second connector.
            Wire wire = (Wire)panel[1].AllRefs.Cast<Connector>().Single().Owner;
            Assert.Contains(wire.ConnectorManager.Connectors.Cast<Connector>(), c => c.AllRefs.Cast<Connector>().Any(r => r.Owner.Id.IntegerValue == 30));
            host.Shutdown();
        }
    }
}
