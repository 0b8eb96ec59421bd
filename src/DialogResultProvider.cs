using System.Windows.Forms;

namespace alleBex
{
    /// <summary>What the add-in's dialogs open on.</summary>
    internal static class DialogResultProvider
    {
        /// <summary>The window that owns the add-in's dialogs: the host's active window.</summary>
        internal static IWin32Window OwnerWindow => Form.ActiveForm;

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window Owner => OwnerWindow;
    }
}
