using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>The base of the add-in's browser windows, which stay open beside the host's window.</summary>
    internal class BaseForm : XtraForm
    {
    }
}
