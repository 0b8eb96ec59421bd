// Stand-in for the host's properties palette: the parameters of the selected elements, whose values can be
// changed there; OK writes the changes in one transaction.
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Host
{
    /// <summary>The properties of the selection.</summary>
    internal static class PropertiesDialog
    {
        internal static void Show(IWin32Window owner, UIDocument document)
        {
            Parameter[] parameters = document.Selection.GetElementIds().Select(document.Document.GetElement).Where(e => e != null).SelectMany(e => e.Parameters).ToArray();
            using (var form = new Form { Text = "Properties", Width = 500, Height = 400, StartPosition = FormStartPosition.CenterParent })
            {
                var table = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                table.Columns.Add("Element", "Element");
                table.Columns.Add("Parameter", "Parameter");
                table.Columns.Add("Value", "Value");
                table.Columns[0].ReadOnly = true;
                table.Columns[1].ReadOnly = true;
                foreach (Parameter parameter in parameters)
                {
                    int row = table.Rows.Add(parameter.Element.Id + " " + parameter.Element.Name, parameter.Definition.Name, parameter.AsValueString());
                    table.Rows[row].Cells[2].ReadOnly = parameter.IsReadOnly;
                }
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                form.Controls.AddRange(new Control[] { table, ok });
                form.AcceptButton = ok;
                // Changes take effect only when OK closes this modal dialog, and then all in one
                // transaction, whereas Revit's Properties palette is modeless and applies edits
                // without closing.
                if (form.ShowDialog(owner) != DialogResult.OK)
                {
                    return;
                }
                using (var transaction = new Transaction(document.Document, "Properties"))
                {
                    transaction.Start();
                    for (int i = 0; i < parameters.Length; i++)
                    {
                        string text = System.Convert.ToString(table.Rows[i].Cells[2].Value);
                        Parameter parameter = parameters[i];
                        if (parameter.IsReadOnly || text == parameter.AsValueString())
                        {
                            continue;
                        }
                        if (parameter.StorageType == StorageType.Double && double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                        {
                            parameter.Set(number);
                        }
                        else if (parameter.StorageType == StorageType.Integer && int.TryParse(text, out int integer))
                        {
                            parameter.Set(integer);
                        }
                        else
                        {
                            parameter.Set(text);
                        }
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
