// Stand-in for the control suite's picture editor (DevExpress.XtraEditors.PictureEdit): a WinForms PictureBox,
// whose Image is the picture shown.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>A picture: a PictureBox, showing its <see cref="PictureBox.Image"/>.</summary>
    public class PictureEdit : PictureBox, BaseControl
    {
    }
}
