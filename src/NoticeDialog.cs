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
