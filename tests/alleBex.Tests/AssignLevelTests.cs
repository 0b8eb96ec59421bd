/*
 * The test loads levels at elevations 0 and 10 and two fixtures whose Level and Elevation from
 * Level parameters disagree with their actual Z. It runs the assign-level command on both and
 * checks that each fixture's level parameter, offset and LevelId now match its height.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class AssignLevelTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='2' Class='Level' Name='Level 2' Elevation='10' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='10' Class='Element' Category='Plumbing Fixtures' Name='Sink'><Point X='0' Y='0' Z='12' />" +
            "<Parameter Name='Level' StorageType='ElementId' Value='1' ReadOnly='false' /><Parameter Name='Elevation from Level' StorageType='Double' Value='12' ReadOnly='false' /></Element>" +
            "<Element Id='11' Class='Element' Category='Plumbing Fixtures' Name='Basin'><Point X='5' Y='0' Z='4' />" +
            "<Parameter Name='Level' StorageType='ElementId' Value='2' ReadOnly='false' /><Parameter Name='Elevation from Level' StorageType='Double' Value='-6' ReadOnly='false' /></Element>" +
            "</Model>";

        [Fact]
        public void EachPickedElementTakesTheHighestLevelBelowItAndKeepsItsHeight()
        {
            AddinHost host = HostSession.Start(Model);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(10), new ElementId(11) });
            Assert.Equal(Result.Succeeded, host.Run("AssignLevelCommand"));
            Element sink = host.Document.GetElement(new ElementId(10));
            Element basin = host.Document.GetElement(new ElementId(11));
            Assert.Equal(2, sink.LookupParameter("Level").AsElementId().IntegerValue);
            // The sink sits at Z 12. Level 2 at 10 is the highest level below it, so its offset
            // becomes 12 - 10 = 2.
            Assert.Equal(2, sink.LookupParameter("Elevation from Level").AsDouble());
            Assert.Equal(1, basin.LookupParameter("Level").AsElementId().IntegerValue);
            // The basin sits at Z 4. Level 2 at 10 is above it, so it falls to Level 1 at 0 with
            // offset 4 - 0 = 4.
            Assert.Equal(4, basin.LookupParameter("Elevation from Level").AsDouble());
            // The element's LevelId must change along with its Level parameter.
            Assert.Equal(new[] { "Level 2", "Level 1" }, new[] { sink, basin }.Select(e => host.Document.GetElement(e.LevelId).Name));
            host.Shutdown();
        }
    }
}
