/*
 * Shows a small modal key-capture form, collects the letters and digits typed within timed
 * windows, and hands the collected text to the subclass's ResolveAction. When the active
 * document's hot-key settings suppress the dialog, the form is a borderless box sized and placed
 * from constants. Otherwise it has a prompt label and a check box that can switch that suppression
 * on. A timer closes the form when no key arrives in time, and each accepted key restarts it with
 * the subsequent interval. After the form is disposed, non-blank input is resolved, and one
 * specific result shows a notice repeating the keys.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

namespace alleBex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal abstract class NoticeCommandBase : ExternalCommandBase
    {
        /// <summary>
        /// Receives the captured text, one character per accepted key press; it is never empty or
        /// whitespace-only.
        /// </summary>
        protected abstract Result ResolveAction(string text);

        protected NoticeCommandBase()
        {
        }

        /// <summary>
        /// The value comes from a constant lookup compared against zero, so it is the same for
        /// every instance.
        /// </summary>
        protected override bool IsSilent
        {
            get
            {
                return IntConstants.Value(3632) != 0;
            }
        }

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Shared with the KeyDown handler through its closure: it is filled while the form is
            // open and read after the form is disposed.
            string typedKeys = "";
            XtraForm xtraForm = new XtraForm();
            try
            {
                LabelControl labelKeyPress = null;
                // The suppressed layout creates no label, so labelKeyPress stays null and typed
                // keys are not echoed.
                if (DocumentUserSettings.Of(ActiveDocumentProvider.Get()).HotKeySettings.SuppressDialog)
                {
                    xtraForm.FormBorderStyle = FormBorderStyle.None;
                    xtraForm.Size = new Size(IntConstants.Value(3640), IntConstants.Value(3644));
                    xtraForm.Location = new Point(IntConstants.Value(3648), IntConstants.Value(3652));
                }
                else
                {
                    xtraForm.Text = CommandName;
                    xtraForm.FormBorderStyle = FormBorderStyle.None;
                    xtraForm.TopMost = true;
                    xtraForm.Padding = new Padding(5);
                    labelKeyPress = new LabelControl();
                    labelKeyPress.Text = "<size=14>Press any Key...</size>";
                    labelKeyPress.Left = xtraForm.Padding.Left;
                    labelKeyPress.Top = xtraForm.Padding.Top;
                    xtraForm.Controls.Add(labelKeyPress);

                    CheckEdit checkDontShowAgain = new CheckEdit();
                    checkDontShowAgain.Text = ResourceStrings.GetString(16393);
                    checkDontShowAgain.Left = labelKeyPress.Left + labelKeyPress.Width + IntConstants.Value(3668);
                    checkDontShowAgain.Top = labelKeyPress.Top;
                    checkDontShowAgain.Properties.AutoWidth = IntConstants.Value(3672) != 0;
                    checkDontShowAgain.Properties.AllowFocused = IntConstants.Value(3676) != 0;
                    xtraForm.Controls.Add(checkDontShowAgain);
                    // A check only sticks if the user confirms, which sets SuppressDialog.
                    // Declining falls through and forces Checked back to false. That raises the
                    // event once more, but the second assignment changes nothing.
                    checkDontShowAgain.CheckedChanged += (s, e) =>
                    {
                        if (checkDontShowAgain.Checked)
                        {
                            if (MessageBoxPresenter.Confirm(ResourceStrings.GetString(260758), ResourceStrings.GetString(2386)))
                            {
                                DocumentUserSettings.Of(ActiveDocumentProvider.Get()).HotKeySettings.SuppressDialog = true;
                                return;
                            }
                        }
                        checkDontShowAgain.Checked = false;
                    };

                    SpacerPanel spacer = new SpacerPanel();
                    spacer.Left = checkDontShowAgain.Right + IntConstants.Value(3680);
                    spacer.Top = labelKeyPress.Top;
                    spacer.Width = IntConstants.Value(3684);
                    spacer.Height = IntConstants.Value(3688);
                    xtraForm.Controls.Add(spacer);

                    xtraForm.AutoSize = true;
                    xtraForm.AutoSizeMode = AutoSizeMode.GrowAndShrink;
                    EditorEventBinder.Bind(xtraForm, this, IntConstants.Value(3700) != 0);
                }

                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                // The first window is FirstKeyListenTime, 200 ms by default. The timer starts on
                // Shown, so time spent building and showing the form is not counted.
                timer.Interval = DocumentUserSettings.Of(ActiveDocumentProvider.Get()).HotKeySettings.FirstKeyListenTime;

                // Expiry closes the form with whatever has been typed so far, and closing the form
                // disposes the timer.
                timer.Tick += (s, e) => xtraForm.Close();
                xtraForm.FormClosed += (s, e) => timer.Dispose();
                xtraForm.Shown += (s, e) => timer.Start();
                // KeyPreview lets the form see keys before a focused child control such as the
                // check box.
                xtraForm.KeyPreview = true;
                xtraForm.KeyDown += (s, e) =>
                {
                    // Escape and Enter end capture and keep the typed keys. Space clears them
                    // first, so nothing is resolved.
                    if (e.KeyCode == Keys.Escape || e.KeyCode == Keys.Space || e.KeyCode == Keys.Enter)
                    {
                        if (e.KeyCode == Keys.Space)
                        {
                            typedKeys = "";
                        }
                        xtraForm.Close();
                    }

                    // Only A–Z, top-row digits and keypad digits are captured. Any other key is
                    // ignored and does not reset the timer.
                    if ((e.KeyCode >= Keys.A && e.KeyCode <= Keys.Z) || (e.KeyCode >= Keys.D0 && e.KeyCode <= Keys.D9) || (e.KeyCode >= Keys.NumPad0 && e.KeyCode <= Keys.NumPad9))
                    {
                        timer.Stop();
                        // The last character of the key name is kept: Keys.A gives "A", Keys.D5
                        // gives "5" and Keys.NumPad7 gives "7".
                        typedKeys = typedKeys + e.KeyCode.ToString().Last();
                        if (labelKeyPress != null) labelKeyPress.Text = typedKeys;
                        // Later keys get the shorter window, 100 ms by default, so for "AB" the B
                        // must follow within that time after A.
                        timer.Interval = DocumentUserSettings.Of(ActiveDocumentProvider.Get()).HotKeySettings.SubsequentKeyListenTime;
                        timer.Start();
                        // Suppressing the key press stops it from reaching a child control as
                        // input.
                        e.SuppressKeyPress = true;
                    }
                };

                // Blocks until the timer, a terminating key or another close ends the form.
                DialogResult result = xtraForm.ShowDialog(AddinContext.OwnerWindow);
            }
            finally
            {
                if (xtraForm != null)
                {
                    xtraForm.Dispose();
                }
            }
            // Empty or whitespace-only input, including input cleared by Space, skips resolution
            // entirely.
            if (!string.IsNullOrWhiteSpace(typedKeys))
            {
                // A notice is shown only when ResolveAction's result equals this constant; it
                // places the typed keys between two resource strings.
                if ((int)ResolveAction(typedKeys) == IntConstants.Value(3708))
                {
                    NoticeDialog.Show(null, CommandName, ResourceStrings.GetString(16426) + typedKeys + ResourceStrings.GetString(16453), CommandName, ResourceStrings.GetString(3161), ResourceStrings.GetString(3101), IntConstants.Value(3712) != 0, (NoticeDialog.NoticeKind)IntConstants.Value(3716));
                }
            }
            // The returned result is the same constant, whatever was typed or resolved.
            return (Result)IntConstants.Value(3720);
        }
    }
}
