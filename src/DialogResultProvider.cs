using System;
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

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window MainWindow => OwnerWindow;

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window DefaultOwner => OwnerWindow;

        /// <summary>The user's application data folder, which older versions kept their files in.</summary>
        internal static string Value => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    }
}
