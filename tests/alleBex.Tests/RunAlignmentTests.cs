/*
 * Drives the pipe run alignment command end to end against a host built from an XML model. The
 * model holds a reference pipe at Y 0 and Z 10, runs north and south of it, one run crossing them
 * all, and a sloped reference plane. Each test writes the user's preferences file, queues the
 * picks the command will ask for, and runs the command while counting and closing its dialogs. It
 * then reads back the moved pipes' start points. The preferences file is removed after every run
 * so no test sees another's settings, and each host is shut down before the next one starts.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.RunAlignment;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class RunAlignmentTests
    {
        /// <summary>
        /// Lengths are in feet. Pipe 13 runs along Y, square to the others. The plane passes Z 9 at
        /// Y 2 and tilts with its normal.
        /// </summary>
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='10' Class='Pipe' Category='Pipes' Name='Reference' Level='1' Diameter='0.5'><Line X0='0' Y0='0' Z0='10' X1='20' Y1='0' Z1='10' /></Element>" +
            "<Element Id='11' Class='Pipe' Category='Pipes' Name='North' Level='1' Diameter='0.25'><Line X0='0' Y0='3' Z0='12' X1='20' Y1='3' Z1='12' /></Element>" +
            "<Element Id='12' Class='Pipe' Category='Pipes' Name='South' Level='1' Diameter='0.3333'><Line X0='2' Y0='-2' Z0='8' X1='18' Y1='-2' Z1='8' /></Element>" +
            "<Element Id='13' Class='Pipe' Category='Pipes' Name='Across' Level='1' Diameter='0.25'><Line X0='10' Y0='-5' Z0='9' X1='10' Y1='5' Z1='9' /></Element>" +
            "<Element Id='20' Class='ReferencePlane' Name='Ceiling' Origin='0,2,9' Normal='0,0.5,1' />" +
            "</Model>";

        /// <summary>
        /// Runs the command on <paramref name="host"/> with the user's <paramref name="preferences"/> (the file's XML
        /// body), the reference pipe 10 and the pipes 10 to 12, then the <paramref name="more"/> picks; the next
        /// round's pick is cancelled. Gives the dialogs met.
        /// </summary>
        private static int Align(AddinHost host, string preferences, params int[] more)
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "alleBex");
            string path = Path.Combine(folder, nameof(AlignmentAndSpacingPreferences) + ".xml");
            Directory.CreateDirectory(folder);
            // The file is named after the preferences type and sits in the alleBex folder under
            // the user's application data, where the command looks for it.
            File.WriteAllText(path, "<AlignmentAndSpacingPreferences>" + preferences + "</AlignmentAndSpacingPreferences>");
            try
            {
                // Picks are served first in, first out: the reference pick, then the runs (which
                // include the reference again), then any further single picks.
                Selection.QueuedPicks.Enqueue(new[] { new ElementId(10) });
                Selection.QueuedPicks.Enqueue(new[] { new ElementId(10), new ElementId(11), new ElementId(12) });
                Array.ForEach(more, id => Selection.QueuedPicks.Enqueue(new[] { new ElementId(id) }));
                Result result = Result.Failed;
                // result starts as Failed, so a run that never assigns it fails the assertion.
                // CloseDialogs runs the command and returns how many dialogs it closed.
                int dialogs = HostSession.CloseDialogs(() => result = host.Run("PipeRunAlignmentCommand"));
                Assert.Equal(Result.Succeeded, result);
                return dialogs;
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// End 0 of the pipe's curve, read after the command has moved it. Its X is kept, so
        /// South's start stays at X 2.
        /// </summary>
        private static XYZ Start(AddinHost host, int id) => ((LocationCurve)host.Document.GetElement(new ElementId(id)).Location).Curve.GetEndPoint(0);

        [Fact]
        public void ThePipesTakeTheReferencesElevationAndTheCommonSpacingOnEachSide()
        {
            AddinHost host = HostSession.Start(Model);
            // With a common spacing of 1.5 ft, North moves from Y 3 to 1.5 and South from Y -2 to
            // -1.5. Both take the reference's Z 10.
            Align(host, "<CommonSpacing>1.5</CommonSpacing>");
            Assert.True(Start(host, 10).IsAlmostEqualTo(new XYZ(0, 0, 10)));
            Assert.True(Start(host, 11).IsAlmostEqualTo(new XYZ(0, 1.5, 10)));
            Assert.True(Start(host, 12).IsAlmostEqualTo(new XYZ(2, -1.5, 10)));
            host.Shutdown();
        }

        [Fact]
        public void OnAPickedPlaneTheBottomsTakeItsElevationOverTheReferenceAndTheEdgesKeepTheirGap()
        {
            const string edgeToEdge = "<SpacingType>EdgeToEdge</SpacingType><EdgeToEdgeSpacing>0.5</EdgeToEdgeSpacing><EdgeToEdgeRounding>0.25</EdgeToEdgeRounding>";
            AddinHost host = HostSession.Start(Model);
            // The extra pick, 20, is the reference plane that the Plane basis needs.
            Align(host, "<AlignmentBasis>Plane</AlignmentBasis><ElevationAlignmentType>Bottom</ElevationAlignmentType>" + edgeToEdge, 20);
            // The plane falls 0.5 ft a foot northwards from 9 ft at Y 2, so it is at 10 ft over the reference, whose
            // bottom goes there; the others' bottoms follow the reference's. Centre to centre, the sizes' halves and
            // the gap (0.875 and 0.917 ft) are rounded up to a quarter foot.
            Assert.Equal(10 + 0.25, Start(host, 10).Z, 6);
            Assert.True(Start(host, 11).IsAlmostEqualTo(new XYZ(0, 1, 10 + 0.125)));
            Assert.True(Start(host, 12).IsAlmostEqualTo(new XYZ(2, -1, 10 + 0.16665)));
            host.Shutdown();

            // A fresh host is started because the first run moved the pipes. With elevation
            // alignment off, North keeps its Z 12, while the edge-to-edge spacing still moves it
            // to Y 1.
            host = HostSession.Start(Model);
            Align(host, "<RunElevationAlignment>false</RunElevationAlignment>" + edgeToEdge);
            Assert.True(Start(host, 11).IsAlmostEqualTo(new XYZ(0, 1, 12)));
            host.Shutdown();
        }

        [Fact]
        public void WithoutAReferencePickAPickThatRunsAcrossIsAskedAgainAndTheNewPicksFirstRunLeads()
        {
            AddinHost host = HostSession.Start(Model);
            // These picks are queued before Align adds its own, so the command takes them first.
            // The first holds the crossing pipe 13 and is asked again; the second makes North the
            // leading run.
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(13), new ElementId(10) });
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(11), new ElementId(12) });
            // The Offset basis puts North at the given 5 ft rather than at a reference, and with
            // horizontal spacing off its Y 3 is left alone.
            Align(host, "<AlignmentBasis>Offset</AlignmentBasis><OffsetValue>5</OffsetValue><RunHorizontalSpacing>false</RunHorizontalSpacing>");
            Assert.True(Start(host, 11).IsAlmostEqualTo(new XYZ(0, 3, 5)));
            host.Shutdown();
        }

        [Fact]
        public void TheTradeSpacingComesFromTheDocumentsTableAndASizeItLacksUndoesTheRound()
        {
            AddinHost host = HostSession.Start(Model);
            // The table is saved in the document itself and keyed by size. Its only entry, 6, is
            // the reference's 0.5 ft diameter in inches.
            host.Document.StoreInDocument(new PipeRunAlignmentConfigurationData { SpacingByDiameter = new Dictionary<double, double> { { 6, 9 } } });
            Align(host, "<SpacingType>CenterToCenter</SpacingType><CenterToCenterPadding>0.05</CenterToCenterPadding><CenterToCenterRounding>0.1</CenterToCenterRounding>");
            // Both sides come out 0.8 ft from the reference. That is the table's 9 in (0.75 ft)
            // plus the 0.05 ft padding, already a multiple of the 0.1 ft rounding.
            Assert.Equal(0.8, Start(host, 11).Y, 6);
            Assert.Equal(-0.8, Start(host, 12).Y, 6);
            host.Shutdown();

            host = HostSession.Start(Model);
            // With no entry for size 6, the command shows one dialog and North ends where it
            // began, at Y 3 and Z 12.
            host.Document.StoreInDocument(new PipeRunAlignmentConfigurationData { SpacingByDiameter = new Dictionary<double, double> { { 3, 9 } } });
            Assert.Equal(1, Align(host, "<SpacingType>CenterToCenter</SpacingType>"));
            Assert.Equal(12, Start(host, 11).Z, 6);
            Assert.Equal(3, Start(host, 11).Y, 6);
            host.Shutdown();
        }
    }
}
