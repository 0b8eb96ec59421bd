/*
 * Places pipe sleeves through walls and a floor in a small model and checks their size and
 * position. Placement is driven both from the placement dialog and from rules stored in the
 * document, and the rule editor is also exercised. Runs and hosts are picked from a queue, dialogs
 * are answered by a per-test handler, and sleeves are found afterwards by the host they sit in.
 * Rules builds a set whose one sleeve rule names the box-out rule Round, linking the two lists by
 * name. The editor test reaches private grid fields by reflection to add box-out rules as a user
 * would.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.BandedGrid;
using DevExpress.XtraTab;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.SelectionFilter;
using alleBex.Core.Revit.Sleeves;
using alleBex.Core.Revit.Sleeves.Forms;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class SleeveTests
    {
        /// <summary>
        /// The horizontal pipes at Z 4 cross both walls, at X 5 and X 10. The riser at X 12 misses
        /// the walls and passes through the floor, whose slab spans Z 9.5 to 10. Only Pipe 1 is
        /// insulated, 0.1 ft thick.
        /// </summary>
        private const string Model =
            "<Model ActiveView='3'>" +
            "<Element Id='1' Class='Level' Name='Level 1' Elevation='0' />" +
            "<Element Id='3' Class='ViewPlan' Name='Plan' ViewType='FloorPlan' Level='1' />" +
            "<Element Id='5' Class='Family' Category='Pipe Accessories' Name='Pipe Sleeve'>" +
            "<InstanceParameter Name='Length' StorageType='Double' Value='0' /><InstanceParameter Name='Width' StorageType='Double' Value='0' />" +
            "<InstanceParameter Name='Depth' StorageType='Double' Value='0' /><InstanceParameter Name='Radius' StorageType='Double' Value='0' /></Element>" +
            "<Element Id='6' Class='FamilySymbol' Category='Pipe Accessories' Name='Standard' Family='5' Active='true' />" +
            "<Element Id='10' Class='Pipe' Category='Pipes' Name='Pipe 1' Level='1' Diameter='0.25'><Line X0='0' Y0='0' Z0='4' X1='15' Y1='0' Z1='4' />" +
            "<Parameter Name='Insulation Thickness' StorageType='Double' Value='0.1' /></Element>" +
            "<Element Id='11' Class='Pipe' Category='Pipes' Name='Pipe 2' Level='1' Diameter='0.5'><Line X0='0' Y0='1' Z0='4' X1='15' Y1='1' Z1='4' /></Element>" +
            "<Element Id='12' Class='Pipe' Category='Pipes' Name='Riser' Level='1' Diameter='0.2'><Line X0='12' Y0='0' Z0='8' X1='12' Y1='0' Z1='12' /></Element>" +
            "<Element Id='20' Class='Wall' Category='Walls' Name='Wall A' Level='1' Width='0.5' Height='9'><Line X0='5' Y0='-5' Z0='0' X1='5' Y1='5' Z1='0' /></Element>" +
            "<Element Id='21' Class='Wall' Category='Walls' Name='Wall B' Level='1' Width='0.75' Height='9'><Line X0='10' Y0='-5' Z0='0' X1='10' Y1='5' Z1='0' /></Element>" +
            "<Element Id='22' Class='Floor' Category='Floors' Name='Floor 2' Level='1' Min='0,-5,9.5' Max='20,5,10'><Parameter Name='Thickness' StorageType='Double' Value='0.5' /></Element>" +
            "</Model>";

        /// <summary>
        /// familyType reaches only the box-out rule, so a test can pass an empty one to make that
        /// rule incomplete.
        /// </summary>
        private static SleevesConfigurationData Rules(string familyType = "Standard") => new SleevesConfigurationData
        {
            SleevesPlacementDefinition = { new SleevePlacementDefinition { SleeveFamilyName = "Pipe Sleeve", SleeveFamilyType = "Standard", SleeveFamilyFilePath = "Pipe Sleeve.rfa", BoxOutRuleName = "Round" } },
            BoxOutSleevesPlacementDefinition = { new BoxOutPlacementDefinition { RuleName = "Round", FamilyName = "Pipe Sleeve", FamilyType = familyType, EvaluateInsulation = true, IncrementWidthValue = 0.5 } }
        };

        /// <summary>
        /// Matched on the host's id; instances with no host fail the null-conditional comparison
        /// and are skipped.
        /// </summary>
        private static FamilyInstance[] Sleeves(AddinHost host, int hostId) =>
            new FilteredElementCollector(host.Document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>().Where(s => s.Host?.Id.IntegerValue == hostId).ToArray();

        private static double Value(FamilyInstance sleeve, string name) => sleeve.LookupParameter(name).AsDouble();

        /// <summary>Cancels a dialog; the progress window, which is no dialog, is left to end with its work.</summary>
        private static void CloseModal(Form form)
        {
            // Closing a modal dialog cancels it; the progress window is not modal and is left
            // alone.
            if (form.Modal)
            {
                form.Close();
            }
        }

        /// <summary>Picks the runs, then the hosts (the next pass of host picks is cancelled), and answers the dialogs with <paramref name="answer"/>.</summary>
        private static Result Place(AddinHost host, string command, int[] runs, int[] hosts, System.Action<Form> answer)
        {
            // The runs are served first, then the hosts.
            Selection.QueuedPicks.Enqueue(runs.Select(id => new ElementId(id)).ToArray());
            Selection.QueuedPicks.Enqueue(hosts.Select(id => new ElementId(id)).ToArray());
            Result result = Result.Failed;
            HostSession.CloseDialogs(() => result = host.Run(command), answer);
            return result;
        }

        [Fact]
        public void TheDialogsSleeveGoesOnEachRunThroughEachPickedHostAndCombinesTheRunsOfAHostWhenAsked()
        {
            AddinHost host = HostSession.Start(Model);
            Assert.Equal(Result.Succeeded, Place(host, "PlaceSleevesCommand", new[] { 10, 11, 12 }, new[] { 20, 21, 22 }, form =>
            {
                if (!(form is MainSleeveForm))
                {
                    CloseModal(form);
                    return;
                }
                // The first plain text box, not a combo box, gets the value 1.
                form.Controls.OfType<TextEdit>().First(t => !(t is ComboBoxEdit)).Text = "1";
                form.AcceptButton.PerformClick();
            }));
            // Each wall gets one sleeve per run, as long as the wall is thick: 0.5 ft for wall A
            // and 0.75 ft for wall B.
            Assert.Equal(new[] { 0.5, 0.5 }, Sleeves(host, 20).Select(s => Value(s, "Length")));
            Assert.Equal(new[] { 0.75, 0.75 }, Sleeves(host, 21).Select(s => Value(s, "Length")));
            FamilyInstance riser = Sleeves(host, 22).Single();
            // The riser's sleeve sits at the slab's mid-depth, Z 9.75, between 9.5 and 10.
            Assert.True(((LocationPoint)riser.Location).Point.IsAlmostEqualTo(new XYZ(12, 0, 9.75)));
            // A width increment of one inch, and no insulation: the dialog leaves it out.
            Assert.Equal(0.2 + 1.0 / 12, Value(riser, "Width"), 6);
            // Depth stays the riser's diameter; only Width carries the increment.
            Assert.Equal(0.2, Value(riser, "Depth"), 6);

            // Again through wall A, combined: its two sleeves give way to one over both runs.
            Assert.Equal(Result.Succeeded, Place(host, "PlaceSleevesCommand", new[] { 10, 11 }, new[] { 20 }, form =>
            {
                if (form is MainSleeveForm)
                {
                    // The last check box turns on combining.
                    form.Controls.OfType<CheckEdit>().Last().Checked = true;
                    form.AcceptButton.PerformClick();
                }
                else if (form.Controls.OfType<ComboBoxEdit>().FirstOrDefault() is ComboBoxEdit choice)
                {
                    choice.SelectedIndex = 1;
                    form.AcceptButton.PerformClick();
                }
                else
                {
                    CloseModal(form);
                }
            }));
            FamilyInstance combined = Sleeves(host, 20).Single();
            // The combined sleeve sits midway between the runs at Y 0 and Y 1.
            Assert.True(((LocationPoint)combined.Location).Point.IsAlmostEqualTo(new XYZ(5, 0.5, 4)));
            // Width spans both outer edges: Pipe 1's radius 0.125, the 1 ft between centres, and
            // Pipe 2's radius 0.25.
            Assert.Equal(0.125 + 1 + 0.25, Value(combined, "Width"), 6);
            // Only wall A was picked this time, so wall B keeps its two sleeves.
            Assert.Equal(2, Sleeves(host, 21).Length);
            host.Shutdown();
        }

        [Fact]
        public void TheStoredRulesPlaceOneSleevePerRunAndHostWithTheInsulationAndWithoutRulesTheUserIsToldToConfigure()
        {
            AddinHost host = HostSession.Start(Model);
            // With no rules stored, the command shows one message and cancels.
            Assert.Equal(1, HostSession.CloseDialogs(() => Assert.Equal(Result.Cancelled, host.Run("PlaceSleevesByRulesCommand"))));

            // A first rule for floors, whose box-out rule widens by a foot; the walls fall to the second.
            SleevesConfigurationData rules = Rules();
            // Inserted at index 0 so it comes first. Its host filter takes only Floors.
            rules.SleevesPlacementDefinition.Insert(0, new SleevePlacementDefinition { SleeveFamilyName = "Pipe Sleeve", SleeveFamilyType = "Standard", SleeveFamilyFilePath = "Pipe Sleeve.rfa", BoxOutRuleName = "Drill", HostSelectionFilter = new SelectionFilter { Categories = { "Floors" } } });
            rules.BoxOutSleevesPlacementDefinition.Add(new BoxOutPlacementDefinition { RuleName = "Drill", FamilyName = "Pipe Sleeve", FamilyType = "Standard", IncrementWidthValue = 1 });
            host.Document.StoreInDocument(rules);
            Assert.Equal(Result.Succeeded, Place(host, "PlaceSleevesByRulesCommand", new[] { 10, 11, 12 }, new[] { 20, 21, 22 }, CloseModal));
            Assert.Equal(2, Sleeves(host, 20).Length);
            // The riser's 0.2 ft plus Drill's 1 ft increment.
            Assert.Equal(0.2 + 1, Value(Sleeves(host, 22).Single(), "Width"), 6);
            // The sleeve at Y 0 belongs to Pipe 1, the insulated run.
            FamilyInstance insulated = Sleeves(host, 21).Single(s => ((LocationPoint)s.Location).Point.Y == 0);
            Assert.Equal(0.75, Value(insulated, "Length"), 6);
            // The run's 0.25 ft, its insulation on both sides, and the rule's half-foot increment.
            Assert.Equal(0.25 + 0.2 + 0.5, Value(insulated, "Width"), 6);
            host.Shutdown();

            // An incomplete box-out rule (no type) stops the placement before any pick.
            host = HostSession.Start(Model);
            // The empty family type on the box-out rule is what makes the rule incomplete.
            host.Document.StoreInDocument(Rules(familyType: ""));
            Assert.Equal(1, HostSession.CloseDialogs(() => Assert.Equal(Result.Cancelled, host.Run("PlaceSleevesByRulesCommand"))));
            host.Shutdown();
        }

        /// <summary>
        /// Reads a private field declared on SleevePlacementGridBuilder. The form passed must be of
        /// that type or derive from it, or GetValue throws.
        /// </summary>
        private static T Field<T>(Form form, string name) => (T)typeof(SleevePlacementGridBuilder).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        /// <summary>
        /// After a new-row click, the focused row is taken as the rule just added.
        /// </summary>
        private static BoxOutPlacementDefinition FocusedBoxOutRule(Form form) => (BoxOutPlacementDefinition)Field<BandedGridView>(form, "boxOutBandedView").GetFocusedRow();

        /// <summary>Opens the box-out tab and clicks its grid's new-item row, as a user adds a rule.</summary>
        private static void ClickNewBoxOutRow(Form form)
        {
            // The tab is selected first so that the box-out grid is the one shown.
            Field<XtraTabControl>(form, "tabControl").SelectedTabPage = Field<XtraTabPage>(form, "boxOutTab");
            DataGridView table = Field<GridControl>(form, "boxOutGrid").Controls.OfType<DataGridView>().Single();
            // OnCellClick is protected. Clicking the last row, the new-item row, adds a rule.
            typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(table, new object[] { new DataGridViewCellEventArgs(0, table.Rows.Count - 1) });
        }

        [Fact]
        public void TheEditorStoresTheRulesInTheDocumentAndAsksBeforeReplacingThem()
        {
            AddinHost host = HostSession.Start(Model);
            SleevesConfigurationData rules = Rules();
            // With the box-out list emptied, the sleeve rule names Round with no Round rule until
            // the editor adds one.
            rules.BoxOutSleevesPlacementDefinition.Clear();
            // The sleeve rule is loaded; two box-out rules are made in the box-out grid's last row, a step a tick.
            var steps = new Queue<System.Action<Form>>(new System.Action<Form>[]
            {
                f =>
                {
                    ((IConfigurable<SleevesConfigurationData>)f).Configuration = rules;
                    ClickNewBoxOutRow(f);
                },
                f =>
                {
                    FocusedBoxOutRule(f).RuleName = "Round";
                    ClickNewBoxOutRow(f);
                },
                f =>
                {
                    FocusedBoxOutRule(f).RuleName = "Drill";
                    f.AcceptButton.PerformClick();
                }
            });
            // Each call to the handler takes the next step, so the editor must raise exactly three
            // calls; a fourth would find the queue empty and throw.
            HostSession.CloseDialogs(() => Assert.Equal(Result.Succeeded, host.Run("SleeveConfigurationCommand")), form => steps.Dequeue()(form));
            // The rules are read back from the document to show OK saved them.
            SleevesConfigurationData stored = host.Document.LoadConfiguration<SleevesConfigurationData>();
            Assert.Equal("Round", stored.SleevesPlacementDefinition.Single().BoxOutRuleName);
            Assert.Equal(new[] { "Round", "Drill" }, stored.BoxOutSleevesPlacementDefinition.Select(r => r.RuleName));

            // With rules stored, the command asks first; closing the question keeps them.
            Assert.Equal(1, HostSession.CloseDialogs(() => Assert.Equal(Result.Cancelled, host.Run("SleeveConfigurationCommand"))));
            host.Shutdown();
        }
    }
}
