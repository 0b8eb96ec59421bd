using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Point = System.Drawing.Point;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace alleBex
{
    /// <summary>The rule of a rename: the text to find, its replacement, and whether case matters.</summary>
    internal sealed class ReportForm : SelectionFilterFormBase
    {
        private readonly TextEdit findBox = new TextEdit { Location = new Point(110, 12), Size = new Size(210, 20) };
        private readonly TextEdit replaceBox = new TextEdit { Location = new Point(110, 40), Size = new Size(210, 20) };
        private readonly CheckEdit matchCaseCheck = new CheckEdit { Text = "Match case", Location = new Point(110, 68), Size = new Size(210, 20) };

        internal ReportForm(string caption)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(340, 140);
            var okButton = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(164, 104) };
            var cancelButton = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(245, 104) };
            Controls.AddRange(new Control[]
            {
                new LabelControl { Text = "Find", Location = new Point(12, 15) }, findBox,
                new LabelControl { Text = "Replace with", Location = new Point(12, 43) }, replaceBox,
                matchCaseCheck, okButton, cancelButton
            });
            AcceptButton = okButton;
            CancelButton = cancelButton;
            FormClosing += (sender, e) =>
            {
                if (DialogResult == DialogResult.OK)
                {
                    IRunContext.Providers[GetReportName()] = Rule;
                }
            };
        }

        /// <summary>The rule as the dialog sets it.</summary>
        internal FindReplaceRule Rule => new FindReplaceRule { FindText = findBox.Text, ReplaceText = replaceBox.Text, MatchCase = matchCaseCheck.Checked };

        /// <summary>The name of the rule, by which its run finds it.</summary>
        internal string GetReportName() => Rule.GetFileName();
    }

    /// <summary>The spools or packages that a rename rule works on.</summary>
    internal sealed class ReplaceOptions : List<(SpoolSheetBase Spool, IPreFabPackage Package)>
    {
        /// <summary>Whether the packages are renamed, not the spools.</summary>
        internal bool RenamePackages { get; set; }
    }

    /// <summary>A run of a rename rule over the selected rows: their new names, the user's consent, then the renames in one transaction.</summary>
    internal sealed class IRunContext
    {
        /// <summary>The rules that the rule dialogs set, by name.</summary>
        internal static readonly Dictionary<string, ExportProvider> Providers = new Dictionary<string, ExportProvider>();

        private readonly string name;
        private readonly IEnumerable allRows;
        private readonly IEnumerable selected;

        internal IRunContext(Document document, string name, IEnumerable allRows, IEnumerable selected)
        {
            Document = document;
            this.name = name;
            this.allRows = allRows;
            this.selected = selected;
        }

        internal Document Document { get; }

        /// <summary>
        /// Renames each selected row whose name the rule changes, through <paramref name="rename"/>, once the user
        /// agrees; a new name that is blank or another row's stops the run. True when rows were renamed.
        /// </summary>
        internal bool Run(Form owner, Action<RenameItem> rename)
        {
            if (!Providers.TryGetValue(name, out ExportProvider provider) || !provider.IsEnabled)
            {
                return false;
            }
            provider.Document = Document;
            var options = new ReplaceOptions { RenamePackages = selected.OfType<IPreFabPackage>().Any() };
            options.AddRange(selected.OfType<SpoolSheetBase>().Select(s => (s, (IPreFabPackage)null)));
            options.AddRange(selected.OfType<IPreFabPackage>().Select(p => ((SpoolSheetBase)null, p)));
            RenameItem[] items = provider.GetExportItems(options).Where(i => i.NewName != i.OldName).ToArray();
            provider.Prepare(this, items);
            if (items.Length == 0)
            {
                MessageBoxPresenter.ShowMessage("The rule changes no name.", owner.Text);
                return false;
            }
            var oldNames = new HashSet<string>(items.Select(i => i.OldName));
            var taken = new HashSet<string>(allRows.OfType<SpoolSheetBase>().Select(s => s.SpoolName).Concat(allRows.OfType<IPreFabPackage>().Select(p => p.Name)).Where(n => !oldNames.Contains(n)));
            RenameItem clash = items.FirstOrDefault(i => string.IsNullOrWhiteSpace(i.NewName) || taken.Contains(i.NewName) || items.Count(o => o.NewName == i.NewName) > 1);
            if (clash != null)
            {
                MessageBoxPresenter.ShowWarning(clash.Label, owner.Text);
                return false;
            }
            if (!MessageBoxPresenter.Confirm(string.Join("\n", items.Select(i => i.Label)), owner.Text))
            {
                return false;
            }
            ElementQueries.RunInTransaction(Document, owner.Text, () => items.ToList().ForEach(rename));
            return true;
        }
    }

    /// <summary>What an export writes of a cell.</summary>
    internal enum ColumnValues
    {
        DisplayText,
        Value
    }

    /// <summary>Writes a grid's rows to a file.</summary>
    internal static class PropertyEntry
    {
        /// <summary>
        /// Writes the selected rows of <paramref name="view"/> as comma-separated text to <paramref name="path"/>, or
        /// to the file that the user names: <paramref name="firstColumns"/> first, then the other visible columns;
        /// each cell is handed to <paramref name="onCell"/> as it is written.
        /// </summary>
        internal static void Export(string title, GridView view, Action<GridColumn, object> onCell, GridColumn[] firstColumns, string path, ColumnValues values)
        {
            if (path == null)
            {
                using (var dialog = new SaveFileDialog { Title = title, Filter = "CSV (*.csv)|*.csv" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }
                    path = dialog.FileName;
                }
            }
            GridColumn[] columns = firstColumns.Concat(view.Columns.Cast<GridColumn>().Where(c => c.Visible && !firstColumns.Contains(c)).OrderBy(c => c.VisibleIndex)).ToArray();
            var lines = new List<string> { string.Join(",", columns.Select(c => Quote(c.Caption))) };
            foreach (int row in view.GetSelectedRows())
            {
                lines.Add(string.Join(",", columns.Select(c =>
                {
                    object value = view.GetRowCellValue(row, c);
                    onCell(c, value);
                    return Quote(values == ColumnValues.DisplayText ? view.GetRowCellDisplayText(row, c) : Convert.ToString(value));
                })));
            }
            File.WriteAllLines(path, lines);
        }

        private static string Quote(string text) => "\"" + (text ?? "").Replace("\"", "\"\"") + "\"";

        /// <summary>
        /// Asks for a value of each of <paramref name="columns"/> (typed, starting from <paramref name="initialValues"/>)
        /// and of each column of <paramref name="values"/> (chosen from its values); on OK hands each value given to
        /// <paramref name="applyValue"/> with its column.
        /// </summary>
        internal static void Show(string caption, GridView view, Action<GridColumn, object> applyValue, IEnumerable<GridColumn> columns, IDictionary<GridColumn, object> initialValues, IDictionary<GridColumn, IEnumerable<string>> values)
        {
            using (var form = new DevExpress.XtraEditors.XtraForm { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, ClientSize = new System.Drawing.Size(360, 40) })
            {
                var editors = new List<KeyValuePair<GridColumn, Control>>();
                foreach (GridColumn column in columns)
                {
                    editors.Add(new KeyValuePair<GridColumn, Control>(column, new TextBox { Text = Convert.ToString(initialValues != null && initialValues.TryGetValue(column, out object initial) ? initial : "") }));
                }
                foreach (KeyValuePair<GridColumn, IEnumerable<string>> choices in values ?? new Dictionary<GridColumn, IEnumerable<string>>())
                {
                    var box = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
                    box.Items.AddRange(choices.Value.Cast<object>().ToArray());
                    editors.Add(new KeyValuePair<GridColumn, Control>(choices.Key, box));
                }
                int top = 10;
                foreach (KeyValuePair<GridColumn, Control> editor in editors)
                {
                    form.Controls.Add(new Label { Text = editor.Key.GetCaption(), Location = new System.Drawing.Point(10, top + 3), Width = 100 });
                    editor.Value.Location = new System.Drawing.Point(120, top);
                    editor.Value.Width = 230;
                    form.Controls.Add(editor.Value);
                    top += 30;
                }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(190, top + 5) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(275, top + 5) };
                form.Controls.AddRange(new Control[] { ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.ClientSize = new System.Drawing.Size(360, top + 40);
                if (form.ShowDialog(view.GridControl?.FindForm()) != DialogResult.OK)
                {
                    return;
                }
                foreach (KeyValuePair<GridColumn, Control> editor in editors.Where(e => !string.IsNullOrEmpty(e.Value.Text)))
                {
                    applyValue(editor.Key, editor.Value.Text);
                }
            }
        }
    }
}
