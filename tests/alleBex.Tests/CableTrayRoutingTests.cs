/*
 * Exercises the cable tray routing command on a model of four trays at height 9 on one level. A, B
 * and C run along X at Y 0, 1 and 2, and D runs diagonally from (0,6) to (8,10). Route feeds the
 * command its input through the static Selection queues: one pick holding every given tray, and
 * one point at (20,1,9). The test then finds each new tray through the connectors of the run it
 * continues.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class CableTrayRoutingTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='5' Class='FillPatternElement' Name='Solid fill' Solid='true' />" +
            "<Element Id='10' Class='CableTray' Category='Cable Trays' Name='A' Level='1'><Line X0='0' Y0='0' Z0='9' X1='10' Y1='0' Z1='9' /></Element>" +
            "<Element Id='11' Class='CableTray' Category='Cable Trays' Name='B' Level='1'><Line X0='0' Y0='1' Z0='9' X1='12' Y1='1' Z1='9' /></Element>" +
            "<Element Id='12' Class='CableTray' Category='Cable Trays' Name='C' Level='1'><Line X0='14' Y0='2' Z0='9' X1='2' Y1='2' Z1='9' /></Element>" +
            "<Element Id='13' Class='CableTray' Category='Cable Trays' Name='D' Level='1'><Line X0='0' Y0='6' Z0='9' X1='8' Y1='10' Z1='9' /></Element>" +
            "</Model>";

        /// <summary>
        /// All given ids go in as a single pick. The point queue is cleared in the finally block so
        /// that a point the command did not take cannot be consumed by a later run.
        /// </summary>
        private static Result Route(AddinHost host, params int[] parts)
        {
            Selection.QueuedPicks.Enqueue(parts.Select(id => new ElementId(id)).ToArray());
            Selection.QueuedPoints.Enqueue(new XYZ(20, 1, 9));
            try
            {
                return host.Run("CableTrayRoutingCommand");
            }
            finally
            {
                Selection.QueuedPoints.Clear();
            }
        }

        [Fact]
        public void EachPickedRunIsContinuedFromItsFreeEndToThePickedPointsPlaneAndTooFewRunsChangeNothing()
        {
            AddinHost host = HostSession.Start(Model);
            // With only one run picked the command still succeeds, yet the count stays at the
            // model's four trays.
            Assert.Equal(Result.Succeeded, Route(host, 10));
            Assert.Equal(4, new FilteredElementCollector(host.Document).OfClass(typeof(CableTray)).Count());

            // Tray D runs across the others: it is dropped, and gets no new piece.
            Assert.Equal(Result.Succeeded, Route(host, 10, 11, 12, 13));
            // Seven is the four existing trays plus one new piece each for A, B and C.
            Assert.Equal(7, new FilteredElementCollector(host.Document).OfClass(typeof(CableTray)).Count());
            foreach (int id in new[] { 10, 11, 12 })
            {
                // Tray C runs the other way: its free end towards the point is its start, at X 14.
                Connector end = ((CableTray)host.Document.GetElement(new ElementId(id))).ConnectorManager.Connectors.Cast<Connector>().OrderByDescending(c => c.Origin.X).First();
                Connector piece = end.AllRefs.Cast<Connector>().Single();
                Line line = (Line)((LocationCurve)piece.Owner.Location).Curve;
                Assert.True(line.GetEndPoint(0).IsAlmostEqualTo(end.Origin));
                // The piece ends at the picked point's X of 20 but keeps its own run's Y and the
                // height 9. For A it goes from (10,0,9) to (20,0,9), and for C from (14,2,9) to
                // (20,2,9).
                Assert.True(line.GetEndPoint(1).IsAlmostEqualTo(new XYZ(20, end.Origin.Y, 9)));
            }
            host.Shutdown();
        }
    }
}
