/*
 * Tests the spool package commands on four pipes and fittings in a row, each with an empty Package
 * text parameter. The assembly 40 groups elements 13 and 14. Packaged runs the spool generation
 * command with two queued picks. The edit tests run SheetGroupCommand with further picks and read
 * each element's package parameter afterwards.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.Spooling;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class PackageTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='10' Class='Element' Category='Pipes' Name='Pipe A'><Point X='0' Y='0' Z='0' /><Parameter Name='Package' StorageType='String' Value='' ReadOnly='false' /></Element>" +
            "<Element Id='11' Class='Element' Category='Pipe Fittings' Name='Elbow'><Point X='1' Y='0' Z='0' /><Parameter Name='Package' StorageType='String' Value='' ReadOnly='false' /></Element>" +
            "<Element Id='13' Class='Element' Category='Pipes' Name='Pipe C'><Point X='2' Y='0' Z='0' /><Parameter Name='Package' StorageType='String' Value='' ReadOnly='false' /></Element>" +
            "<Element Id='14' Class='Element' Category='Pipe Fittings' Name='Tee'><Point X='3' Y='0' Z='0' /><Parameter Name='Package' StorageType='String' Value='' ReadOnly='false' /></Element>" +
            "<Element Id='40' Class='AssemblyInstance' Category='Assemblies' Name='Riser' Members='13,14' />" +
            "</Model>";

        /// <summary>
        /// Reads the named text parameter of an element; the configured-parameter test passes Spool
        /// Package.
        /// </summary>
        private static string Package(AddinHost host, int id, string parameter = "Package") => host.Document.GetElement(new ElementId(id)).LookupParameter(parameter).AsString();

        /// <summary>Makes P-001 of 10 and 11, and P-002 of the assembly's members, by picking; the third pick is cancelled.</summary>
        private static AddinHost Packaged()
        {
            AddinHost host = HostSession.Start(Model);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(10), new ElementId(11) });
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(40) });
            // Starts as Failed so that the assertion below proves the run itself returned
            // Succeeded.
            Result result = Result.Failed;
            // Exactly one dialog is closed during the run. Picking the assembly packages its
            // members 13 and 14.
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("SpoolGenerationCommand")));
            Assert.Equal(Result.Succeeded, result);
            return host;
        }

        [Fact]
        public void PicksMakeNumberedPackagesInSequence()
        {
            AddinHost host = Packaged();
            Assert.Equal(new[] { "P-001", "P-001", "P-002", "P-002" }, new[] { 10, 11, 13, 14 }.Select(id => Package(host, id)));
            host.Shutdown();
        }

        [Fact]
        public void AnElementLeavesItsPackageAnotherMovesInAndACancelledPickChangesNothing()
        {
            AddinHost host = Packaged();
            Result result = Result.Failed;
            // With no picks queued the run closes one dialog and ends Cancelled, changing no
            // package.
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("SheetGroupCommand")));
            Assert.Equal(Result.Cancelled, result);
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(13) });
            // The first pick selects package P-002 by its member 13, and the second gives its new
            // members. So 14 stays, 11 moves in from P-001, and 13 is cleared.
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(14), new ElementId(11) });
            Assert.Equal(Result.Succeeded, host.Run("SheetGroupCommand"));
            Assert.Equal(new[] { "P-001", "P-002", "", "P-002" }, new[] { 10, 11, 13, 14 }.Select(id => Package(host, id)));
            host.Shutdown();
        }

        [Fact]
        public void ThePackageEditReadsTheParameterThatTheDocumentsConfigurationNames()
        {
            // The replacement applies to all four elements, so every one starts in P-004 under the
            // parameter Spool Package.
            AddinHost host = HostSession.Start(Model.Replace("'Package' StorageType='String' Value=''", "'Spool Package' StorageType='String' Value='P-004'"));
            host.Document.StoreInDocument(new SpoolGenerationData { PackageParameter = "Spool Package" });
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(13) });
            // Picking 13 selects P-004, and its new members are 13 and 14, so 10 and 11 are
            // cleared although they were in it.
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(13), new ElementId(14) });
            Assert.Equal(Result.Succeeded, host.Run("SheetGroupCommand"));
            Assert.Equal(new[] { "", "", "P-004", "P-004" }, new[] { 10, 11, 13, 14 }.Select(id => Package(host, id, "Spool Package")));
            host.Shutdown();
        }

        [Fact]
        public void ANumberTakenBySheetsMovesOnPastThem()
        {
            AddinHost host = HostSession.Start(Model.Replace("</Model>",
                "<Element Id='60' Class='ViewSheet' Name='First' SheetNumber='P-001' /><Element Id='61' Class='ViewSheet' Name='Second' SheetNumber='P-002' /></Model>"));
            var generator = new ParameterSheetGenerator("P-001", "", true, false);
            // One dialog is closed while the sheets are made.
            Assert.Equal(1, HostSession.CloseDialogs(() => generator.CreateSheets(host.Document, "P-001")));
            // Sheets P-001 and P-002 already exist, so starting from P-001 the number moves on to
            // P-003.
            Assert.Equal("P-003", generator.PrefixedNumber);
            host.Shutdown();
        }
    }
}
