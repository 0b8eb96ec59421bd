/*
 * Each test loads a model with one level, one plan, six pipe-category elements spaced one unit
 * apart along X, and two assemblies: A holding 10 and 11, and B holding 12 and 13. It then queues
 * two picks for the assembly membership command: first the assembly to edit, then the elements it
 * should hold. Members reads the result back as sorted ids, so the order of the picks never
 * matters to the assertions.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class AssemblyTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='10' Class='Element' Category='Pipes' Name='P10' Level='1'><Point X='0' Y='0' Z='0' /></Element>" +
            "<Element Id='11' Class='Element' Category='Pipes' Name='P11' Level='1'><Point X='1' Y='0' Z='0' /></Element>" +
            "<Element Id='12' Class='Element' Category='Pipes' Name='P12' Level='1'><Point X='2' Y='0' Z='0' /></Element>" +
            "<Element Id='13' Class='Element' Category='Pipes' Name='P13' Level='1'><Point X='3' Y='0' Z='0' /></Element>" +
            "<Element Id='14' Class='Element' Category='Pipes' Name='P14' Level='1'><Point X='4' Y='0' Z='0' /></Element>" +
            "<Element Id='15' Class='Element' Category='Pipes' Name='P15' Level='1'><Point X='5' Y='0' Z='0' /></Element>" +
            "<Element Id='40' Class='AssemblyInstance' Category='Assemblies' Name='A' Members='10,11' />" +
            "<Element Id='41' Class='AssemblyInstance' Category='Assemblies' Name='B' Members='12,13' />" +
            "</Model>";

        /// <summary>
        /// Casts without a check, so an id that is missing or is not an assembly fails the test
        /// here rather than in an assertion.
        /// </summary>
        private static int[] Members(AddinHost host, int id) => ((AssemblyInstance)host.Document.GetElement(new ElementId(id))).GetMemberIds().Select(m => m.IntegerValue).OrderBy(m => m).ToArray();

        [Fact]
        public void PickedElementsJoinTheAssemblyAndLeaveTheirOldOne()
        {
            AddinHost host = HostSession.Start(Model);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(40) });
            // This pick mixes current members 10 and 11, free elements 14 and 15, and 12, which
            // belongs to B.
            Selection.QueuedPicks.Enqueue(new[] { 10, 11, 14, 15, 12 }.Select(id => new ElementId(id)).ToArray());
            Assert.Equal(Result.Succeeded, host.Run("AssemblyMembershipCommand"));
            // 10 and 11 are picked again but appear only once, and 12 joins A.
            Assert.Equal(new[] { 10, 11, 12, 14, 15 }, Members(host, 40));
            // 12 leaves B when it joins A, so B keeps only 13.
            Assert.Equal(new[] { 13 }, Members(host, 41));
            // The command must not leave the active view in a temporary hide or isolate mode.
            Assert.False(host.Document.ActiveView.IsInTemporaryViewMode(TemporaryViewMode.TemporaryHideIsolate));
            host.Shutdown();
        }

        [Fact]
        public void AnOwnerLeftWithOnlyAFittingIsDissolved()
        {
            // A now holds pipe 10 and fitting 16. Pipes 10 and 11 each get a connector joined
            // through ConnectedTo to one of the elbow's two connectors. Family 30, symbol 31 and
            // fitting 16 are appended before the closing tag.
            string model = Model.Replace("Members='10,11'", "Members='10,16'")
                .Replace("<Point X='0' Y='0' Z='0' />", "<Point X='0' Y='0' Z='0' /><Connector Id='0' X='0' Y='0' Z='0' Domain='DomainPiping' ConnectedTo='16:0' />")
                .Replace("<Point X='1' Y='0' Z='0' />", "<Point X='1' Y='0' Z='0' /><Connector Id='0' X='1' Y='0' Z='0' Domain='DomainPiping' ConnectedTo='16:1' />")
                .Replace("</Model>", "<Element Id='30' Class='Family' Category='Pipe Fittings' Name='Elbow' /><Element Id='31' Class='FamilySymbol' Category='Pipe Fittings' Name='Elbow' Family='30' />" +
                "<Element Id='16' Class='FamilyInstance' Category='Pipe Fittings' Name='Elbow' Symbol='31' Level='1'><Point X='0.5' Y='0' Z='0' /><Connector Id='0' X='0' Y='0' Z='0' Domain='DomainPiping' /><Connector Id='1' X='1' Y='0' Z='0' Domain='DomainPiping' /></Element></Model>");
            AddinHost host = HostSession.Start(model);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(41) });
            // Moving 10 into B leaves A with only fitting 16, so A must be deleted rather than
            // kept around the fitting alone.
            Selection.QueuedPicks.Enqueue(new[] { 12, 13, 10 }.Select(id => new ElementId(id)).ToArray());
            Assert.Equal(Result.Succeeded, host.Run("AssemblyMembershipCommand"));
            Assert.Null(host.Document.GetElement(new ElementId(40)));
            // The fitting is not carried into B along with pipe 10.
            Assert.Equal(new[] { 10, 12, 13 }, Members(host, 41));
            host.Shutdown();
        }
    }
}
