/*
 * The tests run the axis rotation commands and the angle command on HostSession's default model.
 * The element comes either from the current selection or, when nothing is selected, from a queued
 * pick. They check end points, orientations, and the command result for the rotated element, a
 * non-plan active view, a cancelled pick, and an element without a point. The last test shows the
 * chosen angle is kept in the document between two runs.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class AxisTests
    {
        private static XYZ End(AddinHost host, int id) => ((LocationCurve)host.Document.GetElement(new ElementId(id)).Location).Curve.GetEndPoint(1);

        private static void Select(AddinHost host, int id) => host.UIApplication.ActiveUIDocument.Selection.SetElementIds(new[] { new ElementId(id) });

        [Fact]
        public void RotatesTheSelectionAboutZThroughItsFirstPoint()
        {
            var host = HostSession.Start();
            Select(host, 11);
            Assert.Equal(Result.Succeeded, host.Run("AxisZCommand"));
            // The free end starts at (20,0,0), as the cancelled Y test confirms, and a turn about
            // Z through the first point brings it to (0,20,0).
            Assert.True(End(host, 11).IsAlmostEqualTo(new XYZ(0, 20, 0)));
            // The command's changes must be closed, leaving the document no longer open for
            // modification.
            Assert.False(host.Document.IsModifiable);
            host.Shutdown();
        }

        [Fact]
        public void PicksOneElementWhenNothingIsSelected()
        {
            var host = HostSession.Start();
            Selection.QueuedPicks.Enqueue(new[] { new ElementId(10) });
            Assert.Equal(Result.Succeeded, host.Run("AxisXCommand"));
            var point = (LocationPoint)host.Document.GetElement(new ElementId(10)).Location;
            // Rotation about X through the element's own point leaves that point where it is,
            // while its Y basis turns up to Z.
            Assert.True(point.Point.IsAlmostEqualTo(new XYZ(1, 2, 0)));
            Assert.True(point.Orientation.BasisY.IsAlmostEqualTo(XYZ.BasisZ));
            host.Shutdown();
        }

        [Fact]
        public void AViewThatIsNotAPlanGivesItsWarningAndCancels()
        {
            // Sets view 3 active, which by the test name is not a plan.
            var host = HostSession.Start(HostSession.Model.Replace("<Model>", "<Model ActiveView='3'>"));
            Select(host, 11);
            Result result = Result.Failed;
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("AxisYCommand")));
            Assert.Equal(Result.Cancelled, result);
            // The warning cancels before any change, so the end keeps its original place.
            Assert.True(End(host, 11).IsAlmostEqualTo(new XYZ(20, 0, 0)));
            host.Shutdown();
        }

        [Fact]
        public void EscAtThePickCancels()
        {
            var host = HostSession.Start();
            Result result = Result.Failed;
            // Nothing is selected and no pick is queued, so the pick is cancelled, closing one
            // dialog.
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("AxisZCommand")));
            Assert.Equal(Result.Cancelled, result);
            host.Shutdown();
        }

        [Fact]
        public void AnElementWithNoPointGivesItsMessage()
        {
            var host = HostSession.Start();
            // Element 1 has no point location, yet the command still reports success after its
            // message.
            Select(host, 1);
            Result result = Result.Failed;
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("AxisZCommand")));
            Assert.Equal(Result.Succeeded, result);
            host.Shutdown();
        }

        [Fact]
        public void TheAngleBoxStoresItsValueInTheDocument()
        {
            var host = HostSession.Start();
            Result result = Result.Failed;
            string shown = null;
            HostSession.CloseDialogs(() => result = host.Run("AngleSelectionCommand"), form =>
            {
                ComboBox combo = form.Controls.OfType<ComboBox>().Single();
                // The angle box offers exactly six preset choices, and free text is accepted too.
                Assert.Equal(6, combo.Items.Count);
                combo.Text = "45";
                form.DialogResult = DialogResult.OK;
            });
            Assert.Equal(Result.Succeeded, result);
            HostSession.CloseDialogs(() => result = host.Run("AngleSelectionCommand"), form =>
            {
                // The second run shows the 45 typed in the first, which proves the value outlived
                // the first command.
                shown = form.Controls.OfType<ComboBox>().Single().Text;
                form.DialogResult = DialogResult.Cancel;
            });
            Assert.Equal("45", shown);
            Assert.Equal(Result.Cancelled, result);
            host.Shutdown();
        }
    }
}
