/*
 * The tests build a temporary source tree of minimal model files and run the batch save command.
 * Its folder dialogs are answered from a queue and every message box is closed. The tests then
 * check that each file reappears at the same relative path under the target. RunBatchSave tells
 * folder dialogs from messages and returns the command result with the number of messages closed.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using Host;
using Xunit;

namespace alleBex.Tests
{
    public class BatchSaveTests
    {
        [Fact]
        public void AFolderTreeIsSavedUnderTheTargetAfterTheSourceIsRefusedAsTarget()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            string source = Path.Combine(root, "source");
            string target = Path.Combine(root, "target");
            // Four files: one at the top, two nested one and two folders deep, and one in a
            // separate subfolder.
            string[] files = { "#107875", Path.Combine("a", "#107875"), Path.Combine("a", "b", "#107875"), Path.Combine("#265717", "#107979") };
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(source, file)));
                File.WriteAllText(Path.Combine(source, file), "<Model />");
            }
            AddinHost host = HostSession.Start();
            // Answers in order: the source, the source again, which is refused as a target, then
            // the real target.
            var folders = new System.Collections.Generic.Queue<string>(new[] { source, source, target });
            (Result result, int messages) = RunBatchSave(host, folders);
            Assert.Equal(Result.Succeeded, result);
            // An empty queue shows that exactly three folder dialogs were asked.
            Assert.Empty(folders);
            Assert.Equal(2, messages);
            Assert.All(files, file => Assert.Equal("<Model />", File.ReadAllText(Path.Combine(target, file))));
            // The deepest copy must open as a model, not merely exist.
            Assert.NotNull(host.Application.OpenDocumentFile(Path.Combine(target, files[2])));
            host.Shutdown();
        }

        [Fact]
        public void ASourceWithoutTheRelatedFileFolderIsSaved()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(Path.Combine(root, "source"));
            File.WriteAllText(Path.Combine(root, "source", "#107875"), "<Model />");
            AddinHost host = HostSession.Start();
            // The target folder never exists beforehand, so the command must create it.
            var folders = new System.Collections.Generic.Queue<string>(new[] { Path.Combine(root, "source"), Path.Combine(root, "target") });
            Assert.Equal(Result.Succeeded, RunBatchSave(host, folders).result);
            Assert.Equal("<Model />", File.ReadAllText(Path.Combine(root, "target", "#107875")));
            host.Shutdown();
        }

        // Runs the batch save, answering its folder dialogs from the queue and closing its messages.
        private static (Result result, int messages) RunBatchSave(AddinHost host, System.Collections.Generic.Queue<string> folders)
        {
            int messages = 0;
            Result result = Result.Failed;
            HostSession.CloseDialogs(() => result = host.Run("BatchSaveCommand"), form =>
            {
                // Reads the form's non-public owner field to tell which dialogs stand for a
                // FolderBrowserDialog; other forms with a control box count as messages.
                FieldInfo owner = form.GetType().GetField("owner", BindingFlags.NonPublic | BindingFlags.Instance);
                if (owner?.GetValue(form) is FolderBrowserDialog dialog)
                {
                    dialog.SelectedPath = folders.Dequeue();
                    // The path is set on the dialog first, then its OK button is pressed so the
                    // form accepts it.
                    form.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
                else if (form.ControlBox)
                {
                    messages++;
                    form.Close();
                }
            });
            return (result, messages);
        }
    }
}
