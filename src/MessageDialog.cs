using System.Drawing;
using System.Windows.Forms;

namespace alleBex
{
    /// <summary>A message with a picture: the notice dialog, headed by the message's title.</summary>
    internal static class MessageDialog
    {
        /// <summary>The buttons of a message.</summary>
        internal enum DialogButtons
        {
            OK,
            OKCancel,
            YesNo
        }

        /// <summary>Shows <paramref name="text"/> under <paramref name="heading"/>; a warning picture makes it a warning.</summary>
        internal static DialogResult Show(IWin32Window owner, Image image, string heading, string text, string buttonResourceKey, string buttonDescription, bool showIcon, DialogButtons buttons) =>
            NoticeDialog.Show(owner, new ResourceLocator().Name, text, heading, buttonResourceKey, buttonDescription, showIcon, image == null ? NoticeDialog.NoticeKind.Information : NoticeDialog.NoticeKind.Warning);
    }

    /// <summary>The pictures of the messages.</summary>
    internal class DialogImages
    {
        internal Image Warning => SystemIcons.Warning.ToBitmap();
    }
}
