/*
 * These tests drive the spool-sheet command through the host as a user would and check the sheets
 * it leaves in the document. The model holds two assemblies: SP-01 with a pipe and an elbow, and
 * SP-02 with one pipe, plus a title block symbol. AssignAndClose answers each dialog the command
 * opens, and Sheets reads the results back in sheet-number order. The last test checks the rename
 * rule directly, without the host.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using Host;
using Xunit;
using View = Autodesk.Revit.DB.View;

namespace alleBex.Tests
{
    public class SpoolSheetTests
    {
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='5' Class='ViewFamilyType' Name='Section' ViewFamily='Section' />" +
            "<Element Id='6' Class='ViewFamilyType' Name='Detail' ViewFamily='Detail' />" +
            "<Element Id='20' Class='Family' Category='Title Blocks' Name='A1 Title' />" +
            "<Element Id='21' Class='FamilySymbol' Category='Title Blocks' Name='A1 Title' Family='20' Active='true' />" +
            "<Element Id='10' Class='Element' Category='Pipes' Name='Pipe A' Level='1'><Line X0='0' Y0='0' Z0='0' X1='4' Y1='0' Z1='0' /></Element>" +
            "<Element Id='11' Class='Element' Category='Pipe Fittings' Name='Elbow' Level='1'><Point X='4' Y='0' Z='0' /></Element>" +
            "<Element Id='12' Class='Element' Category='Pipes' Name='Pipe B' Level='1'><Line X0='0' Y0='5' Z0='0' X1='0' Y1='9' Z1='0' /></Element>" +
            "<Element Id='40' Class='AssemblyInstance' Category='Assemblies' Name='SP-01' Members='10,11' />" +
            "<Element Id='41' Class='AssemblyInstance' Category='Assemblies' Name='SP-02' Members='12' />" +
            "</Model>";

        /// <summary>
        /// Reads a private instance field by reflection; a wrong name makes GetField return null,
        /// so the call fails with a NullReferenceException.
        /// </summary>
        private static T Field<T>(Form panel, string name) => (T)panel.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(panel);

        /// <summary>
        /// Opens the panel from its button, selects every spool, assigns them <paramref name="template"/> and closes the
        /// panel with OK, as the user does; the other dialogs are answered Yes.
        /// </summary>
        private static void AssignAndClose(AddinHost host, string template)
        {
            // The callback runs once for each form that appears, so these flags make sure each
            // step happens only once and in order: generate, pick, then close.
            bool assigned = false;
            bool picked = false;
            bool closing = false;
            // Set inside the closure when Run returns, and checked after all dialogs are closed.
            Result result = Result.Failed;
            HostSession.CloseDialogs(() => result = host.Run("SpoolSheetCommand"), form =>
            {
                if (form is AssignmentPickerForm picker)
                {
                    // The picker's single combo box takes the template name as typed text; OK then
                    // accepts it.
                    picker.Controls.OfType<ComboBoxEdit>().Single().Text = template;
                    picker.DialogResult = DialogResult.OK;
                    picked = true;
                }
                else if (form.GetType().Name.StartsWith("SheetSpoolPanel") && !assigned)
                {
                    assigned = true;
                    // Reaches the grid's non-public Table, a DataGridView, so every spool row can
                    // be selected before generating.
                    var table = (DataGridView)typeof(GridControl).GetProperty("Table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Field<GridControl>(form, "SpoolsGridControl"));
                    table.SelectAll();
                    // Picks the two-parameter GenerateSheets overload and calls it with null
                    // arguments.
                    MethodInfo generate = form.GetType().GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).Single(m => m.Name == "GenerateSheets" && m.GetParameters().Length == 2);
                    // Posted with BeginInvoke so generation starts after this callback returns, on
                    // the panel's own message loop.
                    form.BeginInvoke((MethodInvoker)(() => generate.Invoke(form, new object[] { null, null })));
                }
                else if (form.GetType().Name.StartsWith("SheetSpoolPanel") && picked && !closing && !Application.OpenForms.OfType<AssignmentPickerForm>().Any())
                {
                    closing = true;
                    form.BeginInvoke((MethodInvoker)(() => form.DialogResult = DialogResult.OK));
                }
                else if (!form.GetType().Name.StartsWith("SheetSpoolPanel"))
                {
                    form.DialogResult = DialogResult.Yes;
                }
            });
            Assert.Equal(Result.Succeeded, result);
        }

        /// <summary>
        /// Ordering by sheet number lets tests compare sheets positionally, SP-01 before SP-02.
        /// </summary>
        private static ViewSheet[] Sheets(AddinHost host) => new FilteredElementCollector(host.Document).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().OrderBy(s => s.SheetNumber).ToArray();

        [Fact]
        public void ClosingWithOkMakesEachAssignedSpoolItsSheetWithItsViewsAndTemplate()
        {
            AddinHost host = HostSession.Start(Model);
            AssignAndClose(host, "A1 Title");
            ViewSheet[] sheets = Sheets(host);
            Assert.Equal(new[] { "SP-01", "SP-02" }, sheets.Select(s => s.SheetNumber));
            foreach (ViewSheet sheet in sheets)
            {
                // Each spool sheet must hold three placed views and exactly one schedule instance.
                Assert.Equal(3, sheet.GetAllPlacedViews().Count);
                Assert.Single(new FilteredElementCollector(host.Document).OfClass(typeof(ScheduleSheetInstance)), e => e.OwnerViewId == sheet.Id);
                Assert.Equal("A1 Title", new FilteredElementCollector(host.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Single(e => e.OwnerViewId == sheet.Id).Symbol.Family.Name);
            }
            host.Shutdown();
        }

        [Fact]
        public void AnotherGenerationUpdatesTheSpoolsOwnSheetAndViews()
        {
            AddinHost host = HostSession.Start(Model);
            AssignAndClose(host, "A1 Title");
            AssignAndClose(host, "A1 Title");
            // After a second run, the counts still equal those of one run: 6 viewports is 2 sheets
            // × 3 placed views. So regeneration updates each spool's existing sheet and views
            // rather than adding new ones.
            Assert.Equal(2, Sheets(host).Length);
            Assert.Equal(8, new FilteredElementCollector(host.Document).OfClass(typeof(View)).Cast<View>().Count(v => !(v is ViewSheet) && !(v is ViewPlan)));
            Assert.Equal(6, new FilteredElementCollector(host.Document).OfClass(typeof(Viewport)).Count());
            host.Shutdown();
        }

        [Fact]
        public void TheRenameRuleIgnoresCaseUnlessAskedAndDropsWhatANameCantHold()
        {
            var spool = new SpoolSheet { SpoolName = "sp-01" };
            var options = new ReplaceOptions { (spool, null) };
            // Matching ignores case by default, so "SP-" finds "sp-" in "sp-01" and gives
            // "Spool-01".
            Assert.Equal("Spool-01", new FindReplaceRule { FindText = "SP-", ReplaceText = "Spool-" }.GetExportItems(options).Single().NewName);
            // With MatchCase, "SP-" no longer matches, and the name is left as "sp-01".
            Assert.Equal("sp-01", new FindReplaceRule { FindText = "SP-", ReplaceText = "Spool-", MatchCase = true }.GetExportItems(options).Single().NewName);
            // "sp" becomes "A:", giving "A:-01"; the colon cannot appear in a name and is dropped,
            // leaving "A-01".
            Assert.Equal("A-01", new FindReplaceRule { FindText = "sp", ReplaceText = "A:" }.GetExportItems(options).Single().NewName);
        }
    }
}
