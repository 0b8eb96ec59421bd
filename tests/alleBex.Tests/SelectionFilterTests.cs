/*
 * Exercises the selection filter feature through its dockable pane, its hotkey command, file
 * import and export, the move of a legacy filter file, and rule matching. Each host starts from
 * the shared base model with a second level, a curtain wall on that level and a door on Level 1
 * spliced in. Before that, the user's filter store is deleted and refilled with the given filters.
 * Pane tools are pressed by their button text, and the editor and file dialogs are answered by
 * finding their controls by name. Selections and the stored filters are read back after each step.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using alleBex.Core.Revit.SelectionFilter;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class SelectionFilterTests
    {
        /// <summary>
        /// The wall has Width 12 and the door Width 9.5, so a Width rule above 10 splits them. The
        /// wall sits on Level 2, out of reach of a Level 1 rule.
        /// </summary>
        private const string Elements =
            "<Element Id='4' Class='Level' Name='Level 2' Elevation='10' />" +
            "<Element Id='12' Class='Element' Category='Walls' Name='Curtain Wall' Level='4'><Line X0='0' Y0='5' Z0='10' X1='20' Y1='5' Z1='10' /><Parameter Name='Width' StorageType='Double' Value='12' ReadOnly='false' /></Element>" +
            "<Element Id='20' Class='Element' Category='Doors' Name='Door' Level='1'><Point X='5' Y='0' Z='0' /><Parameter Name='Width' StorageType='Double' Value='9.5' ReadOnly='false' /></Element>";

        /// <summary>
        /// A new instance on every read, so one test's changes can't reach another.
        /// </summary>
        private static SelectionFilter Walls => new SelectionFilter
        {
            Name = "WALLS",
            Categories = { "Walls" },
            Operations = { new SelectionFilterOperation { InputType = SelectionFilterOperand.Level, Value = "Level 1" } }
        };

        /// <summary>Starts the host with <paramref name="stored"/> in the filter store.</summary>
        private static AddinHost Start(params SelectionFilter[] stored)
        {
            // Deleting the store first means each host starts with only the filters passed in.
            File.Delete(SelectionFilterRememberedData.UserStoragePath);
            var record = new FilterRecord();
            foreach (SelectionFilter filter in stored)
            {
                record.Store(filter);
            }
            // The extra elements go in just before the model's closing tag.
            return HostSession.Start(HostSession.Model.Replace("</Model>", Elements + "</Model>"));
        }

        /// <summary>
        /// Sorted so the comparison doesn't depend on the order the selection gives its ids.
        /// </summary>
        private static int[] Selected(AddinHost host) => host.UIApplication.ActiveUIDocument.Selection.GetElementIds().Select(id => id.IntegerValue).OrderBy(id => id).ToArray();

        /// <summary>Opens the host's window on <paramref name="host"/> and hands on a press of the filter pane's tools.</summary>
        private static void WithPane(AddinHost host, Action<Action<string>> use)
        {
            using (var window = new HostWindow(host))
            {
                window.Show();
                // The window is shown first. The pane is taken as the ribbon's only dockable pane,
                // and Single fails if there is none or more than one.
                var pane = (Control)host.Ribbon.DockablePanes.Values.Single();
                // Each press finds the pane's one tool strip and clicks the item whose text
                // matches exactly.
                use(tool => pane.Controls.OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text == tool).PerformClick());
            }
        }

        /// <summary>Answers a file dialog with <paramref name="path"/>, and closes any other dialog.</summary>
        private static Action<Form> AnswerFile(string path) => form =>
        {
            // A file dialog is recognised by a control named FileName anywhere in its control
            // tree.
            Control box = form.Controls.Find("FileName", true).SingleOrDefault();
            if (box != null)
            {
                box.Text = path;
                // Setting the result ends a modal dialog as though OK were pressed.
                form.DialogResult = DialogResult.OK;
            }
            else if (!(form is HostWindow))
            {
                // The host window stays open because the pane in use lives in it.
                form.Close();
            }
        };

        /// <summary>Clicks the check boxes of <paramref name="names"/> in the editor's categories, then its OK at once.</summary>
        private static void ClickCategoriesAndOk(Form form, params string[] names)
        {
            var grid = form.Controls.Find("categoryTree", true).OfType<TreeList>().Single().Controls.OfType<DataGridView>().Single();
            // The second cell holds the category name; the first holds its check box.
            foreach (DataGridViewRow row in grid.Rows.Cast<DataGridViewRow>().Where(r => names.Contains(r.Cells[1].Value)))
            {
                Rectangle box = grid.GetCellDisplayRectangle(0, row.Index, false);
                // The grid gets two window messages in turn through its protected WndProc, which
                // only reflection reaches.
                foreach (int message in new[] { 0x201, 0x202 })
                {
                    // The last argument packs the cell centre as Y in the high 16 bits and X in
                    // the low. For a box at X 0, Y 22, sized 16 by 16, that is (30 << 16) | 8.
                    typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(grid, new object[] { Message.Create(grid.Handle, message, (IntPtr)1, (IntPtr)((box.Y + box.Height / 2) << 16 | (box.X + box.Width / 2))) });
                }
            }
            // OK is searched for across every tool strip on the form.
            form.Controls.OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>()).Single(i => i.Text == "OK").PerformClick();
        }

        [Fact]
        public void AFilterMadeInThePaneSelectsTheElementsThatItMatches()
        {
            var host = Start();
            WithPane(host, press =>
            {
                // Forms other than the editor are passed over by this handler.
                HostSession.CloseDialogs(() => press("New"), form =>
                {
                    if (form is SelectionFilterEditorForm)
                    {
                        form.Controls.Find("nameBox", true).Single().Text = "WALLS";
                        var rules = (IList)((TreeList)form.Controls.Find("operationTree", true).Single()).DataSource;
                        // Adding to the operation tree's bound list puts the rule into the editor
                        // without going through its controls.
                        rules.Add(new SelectionFilterOperation { InputType = SelectionFilterOperand.Level, Value = "Level 1" });
                        ClickCategoriesAndOk(form, "Walls", "Doors");
                    }
                });
                press("Apply");
                // The door is on Level 1 and matches. The curtain wall, 12, is on Level 2 and is
                // left out.
                Assert.Equal(new[] { 11, 20 }, Selected(host));
                HostSession.CloseDialogs(() => press("Edit"), form =>
                {
                    if (form is SelectionFilterEditorForm)
                    {
                        // Clicking Doors again unchecks it, so after Edit only Walls remains and
                        // the next Apply drops the door.
                        ClickCategoriesAndOk(form, "Doors");
                    }
                });
                press("Apply");
            });
            Assert.Equal(new[] { 11 }, Selected(host));
            // A new source reads the store back, showing that Edit replaced the filter rather than
            // adding a second one.
            Assert.Equal(new[] { "Walls" }, new SelectionFilterSource().Filters.Single().Categories);
            host.Shutdown();
        }

        /// <summary>Runs the hotkey command, types <paramref name="keys"/> and Enter, and gives how many dialogs it met.</summary>
        private static int Type(AddinHost host, string keys)
        {
            // A long first-key listening time keeps the listener from timing out before the keys
            // arrive.
            DocumentUserSettings.Of(host.Document).HotKeySettings.FirstKeyListenTime = 10000;
            MethodInfo keyDown = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            Result result = Result.Failed;
            int dialogs = HostSession.CloseDialogs(() => result = host.Run("SelectFilterCommand"), form =>
            {
                // Only the key listener previews keys. Casting a char works because the Keys
                // values for upper-case letters and digits equal their character codes, which is
                // why the typed names are upper case.
                foreach (Keys key in form.KeyPreview ? keys.Select(c => (Keys)c).Concat(new[] { Keys.Enter }) : Enumerable.Empty<Keys>())
                {
                    // OnKeyDown is protected, so reflection raises the key event on the form
                    // directly.
                    keyDown.Invoke(form, new object[] { new KeyEventArgs(key) });
                }
                // Every form is closed after its keys, so each dialog is counted once.
                form.Close();
            });
            Assert.Equal(Result.Succeeded, result);
            return dialogs;
        }

        [Fact]
        public void TheHotkeyCommandRunsTheFilterOfTheTypedName()
        {
            var host = Start(Walls, new SelectionFilter { Name = "D1", Categories = { "Doors" }, SelectionFilterAction = SelectionFilterAction.EditProperties });
            // One dialog, the listener. The WALLS filter selects 11, and its action posts no
            // command.
            Assert.Equal(1, Type(host, "WALLS"));
            Assert.Equal(new[] { 11 }, Selected(host));
            Assert.Null(host.UIApplication.PostedCommand);
            // D1's EditProperties action selects the door and posts the Properties command.
            Assert.Equal(1, Type(host, "D1"));
            Assert.Equal(new[] { 20 }, Selected(host));
            Assert.Equal(PostableCommand.Properties, host.UIApplication.PostedCommand.Command);
            // An unknown name meets a second dialog besides the listener.
            Assert.Equal(2, Type(host, "NONE"));
            host.Shutdown();
        }

        [Fact]
        public void AnExportedFileImportsAgainAndAnEmptyOneImportsNothing()
        {
            var host = Start(Walls);
            // A new GUID each run gives a file name that no earlier run left behind.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + SelectionFilterApplication.FilterFileExtension);
            WithPane(host, press =>
            {
                HostSession.CloseDialogs(() => press("Export"), AnswerFile(path));
                HostSession.CloseDialogs(() => press("Import"), AnswerFile(path));
            });
            // Export wrote WALLS and Import added it back beside the original, so the store holds
            // two alike.
            Assert.Equal(2, new SelectionFilterSource().Filters.Count(f => f.Name == "WALLS" && f.Operations.Single().Value == "Level 1"));
            File.WriteAllText(path, "[]");
            SelectionFilter[] none = null;
            // An empty JSON array imports no filters. The two dialogs are the file dialog and one
            // more.
            Assert.Equal(2, HostSession.CloseDialogs(() => none = SelectionFilterApplication.ImportFilters(Path.GetTempPath()), AnswerFile(path)));
            Assert.Empty(none);
            host.Shutdown();
        }

        [Fact]
        public void TheLegacyFilterFileMovesToTheStoreUnlessTheStoreExists()
        {
            string legacy = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "#3542", "#52948");
            // The legacy file's folder is created so the move below has somewhere to put it.
            Directory.CreateDirectory(Path.GetDirectoryName(legacy));
            Start(Walls).Shutdown();
            // Moving the store to the legacy place leaves no store, so the next start takes the
            // legacy file.
            File.Move(SelectionFilterRememberedData.UserStoragePath, legacy);
            // No model is needed; the move happens as the host starts.
            HostSession.Start().Shutdown();
            Assert.False(File.Exists(legacy));
            Assert.Equal("WALLS", new SelectionFilterSource().Filters.Single().Name);
            // Now both files exist: the copy puts the file back in the legacy place while the
            // store stays.
            File.Copy(SelectionFilterRememberedData.UserStoragePath, legacy);
            // Start deletes the store and writes OWN before the host starts. A store therefore
            // exists, and the legacy file is left where it is.
            Start(new SelectionFilter { Name = "OWN" }).Shutdown();
            Assert.True(File.Exists(legacy));
            Assert.Equal("OWN", new SelectionFilterSource().Filters.Single().Name);
            File.Delete(legacy);
        }

        [Fact]
        public void RulesJoinFromLeftToRightAndCompareNumbersAsNumbers()
        {
            var host = Start();
            // Read left to right, the rules are (Category Doors or Name begins with curtain) and
            // Width > 10.
            var doorsOrCurtains = new SelectionFilter
            {
                Operations =
                {
                    new SelectionFilterOperation { InputType = SelectionFilterOperand.Category, Value = "Doors" },
                    new SelectionFilterOperation { AndOr = false, InputType = SelectionFilterOperand.Name, Operator = SelectionFilterOperator.BeginsWith, Value = "curtain" },
                    new SelectionFilterOperation { ParameterName = "Width", Operator = SelectionFilterOperator.Greater, Value = "10" }
                }
            };
            // The door passes the first two rules, but its 9.5 is not over 10. Compared as text,
            // "9.5" would sort after "10" and the door would match. The lower-case "curtain" still
            // matches Curtain Wall.
            Assert.Equal(new[] { 12 }, doorsOrCurtains.Match(host.Document).Select(id => id.IntegerValue));
            doorsOrCurtains.Operations[2].Operator = SelectionFilterOperator.HasNoValue;
            // Both candidates carry a Width, so HasNoValue leaves none.
            Assert.Empty(doorsOrCurtains.Match(host.Document));
            host.Shutdown();
        }
    }
}
