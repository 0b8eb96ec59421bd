using System.Diagnostics;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using DevExpress.XtraEditors;

namespace alleBex
{
    internal static partial class EditorEventBinder
    {
        /// <summary>The key of the editor's messages in <see cref="MessageResolver"/>.</summary>
        internal static string MessageKey => nameof(EditorEventBinder);

        /// <summary>Whether the command runs in its alternate mode: Shift is held as it starts.</summary>
        internal static bool IsAlternateMode(UIDocument document) => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        /// <summary>
        /// Gives a command's dialog the command's help on F1 and, with <paramref name="centerOnOwner"/>, opens
        /// it centred on its owner.
        /// </summary>
        internal static void Bind(XtraForm form, ExternalCommandBase command, bool centerOnOwner)
        {
            if (centerOnOwner)
            {
                form.StartPosition = FormStartPosition.CenterParent;
            }
            if (!string.IsNullOrEmpty(command.HelpUrl))
            {
                form.HelpRequested += (sender, e) => Process.Start(command.HelpUrl);
            }
        }
    }
}
