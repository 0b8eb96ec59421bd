using DevExpress.XtraEditors;

namespace alleBex
{
    internal static partial class EditorEventBinder
    {
        /// <summary>As <see cref="Bind(XtraForm, ExternalCommandBase, bool)"/>.</summary>
        internal static void Attach(XtraForm form, ExternalCommandBase command, bool centerOnOwner) => Bind(form, command, centerOnOwner);
    }
}
