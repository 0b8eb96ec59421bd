// Small helpers of the hanger family profile editor.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    internal static class ControlValueReader
    {
        /// <summary>A text field's number (null when it holds none), or another editor's value.</summary>
        internal static object Read(Control control) =>
            control is TextEdit || control is ComboBoxEdit
                ? (double.TryParse(control.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) ? (object)number : null)
                : ((BaseEdit)control).EditValue;
    }

    internal static class CheckEditCollectionFinder
    {
        /// <summary>The controls of <paramref name="group"/>, with theirs when <paramref name="nested"/>.</summary>
        internal static IEnumerable Find(Control group, bool nested)
        {
            foreach (Control control in group.Controls)
            {
                yield return control;
                if (nested)
                {
                    foreach (object inner in Find(control, true))
                    {
                        yield return inner;
                    }
                }
            }
        }
    }
}
