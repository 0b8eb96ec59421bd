using System.Windows.Forms;

namespace alleBex
{
    /// <summary>Shows the add-in's message boxes.</summary>
    internal static class MessageBoxPresenter
    {
        /// <summary>Shows an error.</summary>
        internal static void ErrorMsg(string text, string caption) => MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
}
