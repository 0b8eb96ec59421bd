/*
 * Checks the pipe connector-pair command, which takes two picked pipes, moves the second onto the
 * first and joins their connectors. Connect queues each pick separately in the static Selection
 * queue before running the command. The tests then read each pipe's connectors and location line.
 * Pipe 1 lies from (0,0,0) to (5,0,0), pipe 2 is 4 long along X, pipe 3 is 3 long along Y, and the
 * air line carries HVAC-domain connectors.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class ConnectorPairTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='10' Class='Pipe' Category='Pipes' Name='Pipe 1'><Line X0='0' Y0='0' Z0='0' X1='5' Y1='0' Z1='0' /></Element>" +
            "<Element Id='11' Class='Pipe' Category='Pipes' Name='Pipe 2'><Line X0='8' Y0='2' Z0='0' X1='12' Y1='2' Z1='0' /></Element>" +
            "<Element Id='15' Class='Pipe' Category='Pipes' Name='Pipe 3'><Line X0='20' Y0='0' Z0='0' X1='20' Y1='3' Z1='0' /></Element>" +
            "<Element Id='14' Class='Pipe' Category='Pipes' Name='Air line'><Line X0='0' Y0='20' Z0='0' X1='5' Y1='20' Z1='0' />" +
            "<Connector Id='0' X='0' Y='20' Z='0' Domain='DomainHvac' /><Connector Id='1' X='5' Y='20' Z='0' Domain='DomainHvac' /></Element>" +
            "</Model>";

        /// <summary>
        /// Returns the connectors in the manager's own order, so an index into the array refers to
        /// that order.
        /// </summary>
        private static Connector[] Connectors(AddinHost host, int id) => ((Pipe)host.Document.GetElement(new ElementId(id))).ConnectorManager.Connectors.Cast<Connector>().ToArray();

        /// <summary>Picks <paramref name="first"/>, then <paramref name="second"/>; a pick that the command can't take ends it.</summary>
        private static Result Connect(AddinHost host, int first, int second, bool thenEnd)
        {
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(first) });
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(second) });
            if (thenEnd)
            {
                // Element 1 is the model's level, which the command can't take.
                Selection.QueuedPicks.Enqueue(new[] { new ElementId(1) });
            }
            return host.Run("ConnectorPairCommand<PipeConnectionRule>");
        }

        [Fact]
        public void ThePickedPipeMovesOntoTheFirstAndTheirConnectorsConnect()
        {
            AddinHost host = HostSession.Start(Model);
            Assert.Equal(Result.Succeeded, Connect(host, 10, 11, true));
            Connector first = Connectors(host, 10).Single(c => c.IsConnected);
            Connector second = Connectors(host, 11).Single(c => c.IsConnected);
            Assert.True(first.IsConnectedTo(second));
            Assert.True(first.Origin.IsAlmostEqualTo(second.Origin));
            // Each joined pipe turns to continue pipe 1 outwards: one faced the same way, one across it.
            Assert.True(((LocationCurve)second.Owner.Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(-4, 0, 0)));
            Assert.Equal(Result.Succeeded, Connect(host, 10, 15, true));
            // Pipe 1's start is now taken, so pipe 3 joins at the free end (5,0,0). Keeping its
            // length of 3, it runs out to (8,0,0) although it was laid along Y.
            Assert.True(((LocationCurve)host.Document.GetElement(new ElementId(15)).Location).Curve.GetEndPoint(1).IsAlmostEqualTo(new XYZ(8, 0, 0)));
            host.Shutdown();
        }

        [Fact]
        public void APipeWhoseConnectorsTheRuleRefusesIsNotTakenAndNothingChanges()
        {
            AddinHost host = HostSession.Start(Model);
            // The air line's connectors are refused, so that pick ends the command, which still
            // reports success.
            Assert.Equal(Result.Succeeded, Connect(host, 10, 14, false));
            Assert.DoesNotContain(Connectors(host, 10).Concat(Connectors(host, 14)), c => c.IsConnected);
            // The air line's first connector is still where it was laid, so the refused pipe was
            // not moved.
            Assert.True(Connectors(host, 14)[0].Origin.IsAlmostEqualTo(new XYZ(0, 20, 0)));
            host.Shutdown();
        }
    }
}
