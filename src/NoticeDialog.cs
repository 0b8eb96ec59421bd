using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>A notice: a heading, a text and one button that closes it.</summary>
    internal static class NoticeDialog
    {
        /// <summary>What a notice tells of, which its icon shows.</summary>
        internal enum NoticeKind
        {
            Information,
            Warning,
            Error
        }

        /// <summary>
        /// Shows <paramref name="text"/> under <paramref name="heading"/>, with a button of the icon
        /// <paramref name="buttonResourceKey"/> and the tip <paramref name="buttonDescription"/>.
        /// </summary>
        internal static DialogResult Show(IWin32Window owner, string caption, string text, string heading, string buttonResourceKey, string buttonDescription, bool showIcon, NoticeKind kind)
        {
            using (var form = new XtraForm { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false, ClientSize = new Size(360, 150), StartPosition = FormStartPosition.CenterParent })
            {
                Icon icon = kind == NoticeKind.Error ? SystemIcons.Error : kind == NoticeKind.Warning ? SystemIcons.Warning : SystemIcons.Information;
                var button = new ActionButton { ButtonText = "OK", ResourceKey = buttonResourceKey, Description = buttonDescription, ShowIcon = showIcon, CloseForm = true, IsPrimary = true, Location = new Point(270, 110) };
                form.Controls.AddRange(new Control[]
                {
                    new PictureBox { Image = icon.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) },
                    new LabelControl { Text = heading, Font = new Font(form.Font, FontStyle.Bold), Location = new Point(56, 12) },
                    new LabelControl { Text = text, AutoSize = false, Location = new Point(56, 36), Size = new Size(290, 64) },
                    button
                });
                form.AcceptButton = button;
                return form.ShowDialog(owner);
            }
        }
    }
}

namespace alleBex
{
    /// <summary>A warning or other notice with a heading, shown as the notice dialog.</summary>
    internal static class WarningDialog
    {
        /// <summary>What a warning dialog tells of.</summary>
        internal enum DialogKind
        {
            Information,
            Warning,
            Error
        }

        /// <summary>Shows <paramref name="text"/> under <paramref name="heading"/>.</summary>
        internal static DialogResult Show(IWin32Window owner, string caption, string heading, string text, string buttonResourceKey, string buttonDescription, bool showIcon, DialogKind kind) =>
            NoticeDialog.Show(owner, caption, text, heading, buttonResourceKey, buttonDescription, showIcon, (NoticeDialog.NoticeKind)kind);
    }

    /// <summary>The add-in's question dialog.</summary>
    internal static class alleBexDialog
    {
        /// <summary>The picture of a question.</summary>
        internal enum DialogIcon
        {
            Question,
            Warning
        }

        /// <summary>Asks <paramref name="text"/> under <paramref name="heading"/> about <paramref name="subject"/>; true when the user answers <paramref name="yesText"/>.</summary>
        internal static bool OpenMessageDialog(IWin32Window owner, string subject, string heading, string text, string yesText, string noText, bool yesIsDefault, DialogIcon icon) =>
            ConfirmationDialog.Confirm(owner, subject, heading, text, yesText, noText, icon == DialogIcon.Warning, yesIsDefault ? ConfirmationDialog.DefaultButton.Yes : ConfirmationDialog.DefaultButton.No);
    }

    /// <summary>A question with a heading, answered Yes or No.</summary>
    internal static class ConfirmationDialog
    {
        /// <summary>The answer that Enter gives.</summary>
        internal enum DefaultButton
        {
            Yes,
            No
        }

        /// <summary>Asks <paramref name="text"/> under <paramref name="heading"/>; true when the user answers Yes.</summary>
        internal static bool Confirm(IWin32Window owner, string caption, string heading, string text, string yesText, string helpText, bool isWarning, DefaultButton defaultButton) =>
            MessageBox.Show(owner, heading + "\n\n" + text, caption, MessageBoxButtons.YesNo, isWarning ? MessageBoxIcon.Warning : MessageBoxIcon.Question,
                defaultButton == DefaultButton.Yes ? MessageBoxDefaultButton.Button1 : MessageBoxDefaultButton.Button2) == DialogResult.Yes;
    }
}
