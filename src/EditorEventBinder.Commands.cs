using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace alleBex
{
    internal static partial class EditorEventBinder
    {
        /// <summary>The key of the editor's messages in <see cref="MessageResolver"/>.</summary>
        internal static string MessageKey => nameof(EditorEventBinder);

        /// <summary>Whether the command runs in its alternate mode: Shift is held as it starts.</summary>
        internal static bool IsAlternateMode(UIDocument document) => (Control.ModifierKeys & Keys.Shift) == Keys.Shift;

        /// <summary>Whether the hosts are picked in the active view: unless Shift is held, which takes them from the rules.</summary>
        internal static bool IsActiveViewOnly(UIDocument document) => !IsAlternateMode(document);

        /// <summary>Styles <paramref name="form"/> as <paramref name="command"/>'s window, and shows it as a dialog.</summary>
        internal static void LaunchForm(XtraForm form, ExternalCommandBase command, bool centerOnOwner)
        {
            Bind(form, command, centerOnOwner);
            form.ShowDialog(AddinContext.OwnerWindow);
        }

        /// <summary>
        /// Asks the user to choose one of <paramref name="options"/> by its key, starting at <paramref name="defaultKey"/>;
        /// gives the chosen value, or the default value of <typeparamref name="T"/> when the box is cancelled.
        /// </summary>
        internal static T ShowOptions<T>(Dictionary<string, T> options, object context, IWin32Window owner, string title, string prompt, string text, string defaultKey, string unused)
        {
            var choice = new ComboBoxEdit();
            choice.Properties.Items.AddRange(options.Keys.ToArray());
            choice.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            object chosen = XtraInputBox.Show(new XtraInputBoxArgs(owner, prompt, title, defaultKey) { Editor = choice });
            return chosen is string key && options.TryGetValue(key, out T value) ? value : default(T);
        }

        /// <summary>Offers the keys of <paramref name="options"/> in <paramref name="editor"/>'s list, shown by their labels.</summary>
        internal static void Bind<T>(DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit editor, Dictionary<T, string> options, string caption, string nullText)
        {
            editor.DisplayMember = "Value";
            editor.ValueMember = "Key";
            editor.DataSource = options.ToList();
        }

        /// <summary>Gives <paramref name="control"/> the hint titled <paramref name="title"/> that says <paramref name="text"/>.</summary>
        internal static void Bind(BaseControl control, Image image, string title, string text) =>
            new ToolTip { ToolTipTitle = title }.SetToolTip((Control)control, text);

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

        /// <summary>Gives a configuration editor the add-in's look, its <paramref name="icon"/>, and its help at <paramref name="helpPath"/> on F1.</summary>
        internal static void Bind(Form form, Stream icon, string helpPath, bool centerOnOwner)
        {
            ApplyTheme(form, new ResourceLocator().Theme, icon, centerOnOwner);
            if (!string.IsNullOrEmpty(helpPath))
            {
                form.HelpRequested += (sender, e) => Process.Start(helpPath);
            }
        }

        /// <summary>The records of <paramref name="view"/>'s selected rows.</summary>
        internal static IEnumerable<T> GetSelectedItems<T>(GridView view) => GridViewExtensions.GetSelectedItems<T>(view);

        /// <summary>The handles of <paramref name="view"/>'s selected rows.</summary>
        internal static int[] GetSelectedRowHandles(GridView view) => view.GetSelectedRows();

        /// <summary>
        /// Adds to <paramref name="view"/> a column for each of <paramref name="parameters"/> that no column's caption
        /// already names (as <paramref name="matches"/> compares), after <paramref name="after"/> or last, showing the
        /// parameter's value on each row's element.
        /// </summary>
        internal static void Bind(GridView view, IEnumerable<ParameterElement> parameters, GridColumn after, Func<string, string, bool> matches)
        {
            int index = after?.VisibleIndex + 1 ?? view.Columns.Count;
            foreach (ParameterElement parameter in parameters.Where(p => p != null))
            {
                if (view.Columns.Cast<GridColumn>().Any(c => matches(c.Caption, parameter.Name)))
                {
                    continue;
                }
                var column = new GridColumn { Caption = parameter.Name, FieldName = parameter.Name, UnboundType = DevExpress.Data.UnboundColumnType.String, VisibleIndex = index++ };
                column.OptionsColumn.AllowEdit = false;
                view.Columns.Add(column);
                view.CustomUnboundColumnData += (sender, e) =>
                {
                    if (e.Column == column && e.IsGetData && e.Row is IElementCache<Element> row)
                    {
                        e.Value = ElementQueries.GetParameterValue<string>(row.Element, parameter.Name, null, Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope.InstanceOrType);
                    }
                };
            }
        }

        /// <summary>
        /// Gives a form the add-in's look: the <paramref name="theme"/> font, the <paramref name="icon"/> when one
        /// is given and, with <paramref name="centerOnOwner"/>, the place centred on its owner.
        /// </summary>
        internal static void ApplyTheme(Form form, Font theme, Stream icon, bool centerOnOwner)
        {
            form.Font = theme;
            if (icon != null)
            {
                form.Icon = new Icon(icon);
            }
            if (centerOnOwner)
            {
                form.StartPosition = FormStartPosition.CenterParent;
            }
        }

        /// <summary>Lets a check box size itself to its text.</summary>
        internal static void Attach(CheckEdit checkEdit) => checkEdit.Properties.AutoWidth = true;

        /// <summary>Enables <paramref name="comboBoxEdit"/> while <paramref name="checkEdit"/> is checked.</summary>
        internal static void Link(CheckEdit checkEdit, ComboBoxEdit comboBoxEdit)
        {
            comboBoxEdit.Enabled = checkEdit.Checked;
            checkEdit.CheckedChanged += (sender, e) => comboBoxEdit.Enabled = checkEdit.Checked;
        }

        /// <summary>Lets a form's bars show their buttons' tips.</summary>
        internal static void Register(BarManager barManager) => barManager.ShowScreenTipsInToolbars = true;

        /// <summary>A file dialog with the file types <paramref name="filter"/>, opening in <paramref name="initialDirectory"/>.</summary>
        internal static T CreateDialog<T>(string filter, string initialDirectory, string title) where T : XtraFileDialogBase, new() =>
            new T { Filter = filter, InitialDirectory = initialDirectory, Title = title };
    }
}
