using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>The base of the add-in's dialogs.</summary>
    internal class SelectionFilterFormBase : XtraForm
    {
    }
}
