using System.Windows.Forms;

namespace alleBex
{
    /// <summary>Shows the add-in's message boxes.</summary>
    internal static class MessageBoxPresenter
    {
        /// <summary>Asks a yes-or-no question; true on Yes.</summary>
        internal static bool Confirm(string text, string caption) => MessageBox.Show(text, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

        /// <summary>Shows an error.</summary>
        internal static void ShowError(string text, string caption) => MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);

        /// <summary>Shows a warning.</summary>
        internal static void ShowWarning(string text, string caption) => MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);

        /// <summary>Shows a message.</summary>
        internal static void Show(string text, string caption) => MessageBox.Show(text, caption);

        /// <summary>Shows a message with the information icon.</summary>
        internal static void ShowMessage(string text, string caption) => MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Information);

        /// <summary>As <see cref="ShowMessage"/>.</summary>
        internal static void ShowInformation(string text, string caption) => ShowMessage(text, caption);

        /// <summary>As <see cref="Confirm"/>.</summary>
        internal static bool AskYesNo(string text, string caption) => Confirm(text, caption);
    }
}
