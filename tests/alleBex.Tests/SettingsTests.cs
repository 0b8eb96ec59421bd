/*
 * Checks the settings form opened by one command and the user shortcut list opened by another.
 * Seed fills the shared state the settings form can reset: two resolved messages, the shown
 * warning, a suppressed message in the document's user settings, and no global settings file. The
 * OK test ticks every check box and confirms each reset happened; the Cancel test confirms none
 * did. The shortcut test saves a shell script as a shortcut and watches for a marker file to learn
 * whether it was launched.
 */
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using alleBex.Core.Revit.Shortcuts;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class SettingsTests
    {
        private static void Seed(AddinHost host)
        {
            // These dictionaries are static and shared by every test in the process, so each test
            // leaves them cleared.
            MessageResolver.Messages[EditorEventBinder.MessageKey] = "editor";
            MessageResolver.Messages[WarningMessages.Key] = "warning";
            WarningMessages.Shown.Refresh();
            DocumentUserSettings.Of(host.Document).SuppressedMessages = new[] { new SuppressibleDialogMessage() };
            // With no file at the start, its existence afterwards shows the form wrote it.
            File.Delete(GlobalUserSettingsDataBase.FilePath);
        }

        [Fact]
        public void OkDoesWhatEachCheckedBoxSays()
        {
            var host = HostSession.Start();
            Seed(host);
            Result result = Result.Failed;
            string title = null;
            int dialogs = HostSession.CloseDialogs(() => result = host.Run("FormLauncherCommand"), form =>
            {
                if (form is SettingsForm settings)
                {
                    title = settings.Text;
                    foreach (CheckEdit box in settings.Controls.OfType<CheckEdit>())
                    {
                        // Every CheckEdit placed directly on the form is ticked; boxes nested
                        // inside panels would be missed.
                        box.Checked = true;
                    }
                    settings.DialogResult = DialogResult.OK;
                }
                else
                {
                    form.Close();
                }
            });
            Assert.Equal(Result.Succeeded, result);
            Assert.Equal("alleBex", title);
            // The settings form plus one other dialog, which the handler closed.
            Assert.Equal(2, dialogs);
            Assert.True(File.Exists(GlobalUserSettingsDataBase.FilePath));
            Assert.Empty(MessageResolver.Messages);
            Assert.Null(WarningMessages.Shown.Text);
            Assert.Empty(DocumentUserSettings.Of(host.Document).SuppressedMessages);
            host.Shutdown();
        }

        [Fact]
        public void CancelReturnsAtOnce()
        {
            var host = HostSession.Start();
            Seed(host);
            Result result = Result.Failed;
            // With no handler, the settings form is simply closed, and the command reports
            // Cancelled.
            Assert.Equal(1, HostSession.CloseDialogs(() => result = host.Run("FormLauncherCommand")));
            Assert.Equal(Result.Cancelled, result);
            Assert.Equal(2, MessageResolver.Messages.Count);
            Assert.False(File.Exists(GlobalUserSettingsDataBase.FilePath));
            // Clearing the static messages keeps this test's seed from reaching other tests.
            MessageResolver.Messages.Clear();
            host.Shutdown();
        }

        [Fact]
        public void SavedShortcutsAreStoredAndOpened()
        {
            File.Delete(ShortcutCollection.FilePath);
            string marker = Path.Combine(Path.GetTempPath(), "shortcut-ran.txt");
            string script = Path.Combine(Path.GetTempPath(), "shortcut.sh");
            // The script only records that it ran by writing the marker. chmod makes it
            // executable, so this test needs a Unix-like system.
            File.WriteAllText(script, "#!/bin/sh\necho ran > " + marker + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            File.Delete(marker);
            var host = HostSession.Start();
            // The command runs even though its ribbon button is hidden.
            Assert.False(host.Button("RunAlignmentCommand").Visible);
            Result result = Result.Failed;
            HostSession.CloseDialogs(() => result = host.Run("RunAlignmentCommand"), form =>
            {
                var grid = form.Controls.OfType<DataGridView>().Single();
                ((BindingList<UserShortcut>)grid.DataSource).Add(new UserShortcut { DisplayName = "Notes", FilePath = script, Order = 1 });
                form.DialogResult = DialogResult.OK;
            });
            Assert.Equal(Result.Succeeded, result);
            Assert.Equal(script, ShortcutCollection.Create().GetUserShortcuts().Single().FilePath);
            // The script is launched without waiting, so the marker is polled for up to 5 seconds:
            // 50 waits of 100 ms.
            for (int i = 0; i < 50 && !File.Exists(marker); i++)
            {
                Thread.Sleep(100);
            }
            Assert.True(File.Exists(marker));

            File.Delete(marker);
            int rows = 0;
            HostSession.CloseDialogs(() => result = host.Run("RunAlignmentCommand"), form =>
            {
                rows = form.Controls.OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
                form.DialogResult = DialogResult.OK;
            });
            // The saved shortcut is listed; the grid's new-item row is not counted.
            Assert.Equal(1, rows);
            // Half a second for a launch that should not come, since OK with no new shortcut runs
            // nothing.
            Thread.Sleep(500);
            Assert.False(File.Exists(marker));
            host.Shutdown();
        }
    }
}
