using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>The add-in's settings dialog: what to save, clear or reset when it closes with OK.</summary>
    internal class SettingsForm : XtraForm
    {
        /// <summary>Save the global user settings.</summary>
        internal readonly CheckEdit GlobalSettingsChanged = new CheckEdit { Text = "Save the global user settings" };

        /// <summary>Clear the editor's messages.</summary>
        internal readonly CheckEdit ClearEditorMessages = new CheckEdit { Text = "Clear the editor messages" };

        /// <summary>Clear the warning messages.</summary>
        internal readonly CheckEdit ClearWarningMessages = new CheckEdit { Text = "Clear the warning messages" };

        /// <summary>Show again the dialogs that were suppressed in this document.</summary>
        internal readonly CheckEdit ResetDocumentMessages = new CheckEdit { Text = "Show the document's suppressed dialogs again" };

        public SettingsForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(340, 170);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(170, 135) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(255, 135) };
            CheckEdit[] boxes = { GlobalSettingsChanged, ClearEditorMessages, ClearWarningMessages, ResetDocumentMessages };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new Point(12, 12 + 28 * i);
                boxes[i].Width = 316;
            }
            Controls.AddRange(boxes);
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
