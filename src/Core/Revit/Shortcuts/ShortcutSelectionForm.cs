/*
 * Shows the user's shortcuts in an editable grid and reports whether anything changed. The
 * constructor copies the passed shortcuts into one binding list, and the grid and the Add and
 * Delete buttons all work on it. Any change to that list, or any cell edit, sets Saved. The caller
 * shows the dialog through the command overload, then reads Shortcuts for the list as the user
 * left it.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using alleBex.Core.Revit.UI;
using DevExpress.XtraEditors;

namespace alleBex.Core.Revit.Shortcuts
{
    /// <summary>The dialog that lists the user's shortcuts for editing: their cells can be changed, and shortcuts added and deleted.</summary>
    internal class ShortcutSelectionForm : XtraForm
    {
        private readonly BindingList<UserShortcut> shortcuts;

        internal ShortcutSelectionForm(UserShortcut[] userShortcuts)
        {
            // The elements go into a new list, so adding and deleting rows never changes the
            // passed array itself.
            shortcuts = new BindingList<UserShortcut>(userShortcuts.ToList());
            // Saved is only ever set to true, here and on a cell edit below, so once set it stays
            // true for the dialog's life.
            shortcuts.ListChanged += (sender, e) => Saved = true;
            var grid = new DataGridView { Dock = DockStyle.Fill, DataSource = shortcuts, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AllowUserToAddRows = false };
            grid.CellValueChanged += (sender, e) => Saved = true;
            grid.DataBindingComplete += (sender, e) =>
            {
                foreach (DataGridViewColumn column in grid.Columns)
                {
                    // The grid generates its columns from UserShortcut's properties only once
                    // binding completes, so this step waits for that moment; a column is hidden
                    // when its property carries HideFromGridAttribute.
                    column.Visible = !typeof(UserShortcut).GetProperty(column.DataPropertyName).IsDefined(typeof(HideFromGridAttribute), false);
                }
            };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var add = new Button { Text = "Add" };
            // A new shortcut's Order is one past the current count: with three rows it gets 4.
            add.Click += (sender, e) => shortcuts.Add(new UserShortcut { Order = shortcuts.Count + 1 });
            var delete = new Button { Text = "Delete" };
            delete.Click += (sender, e) =>
            {
                if (grid.CurrentRow?.DataBoundItem is UserShortcut current)
                {
                    shortcuts.Remove(current);
                }
            };
            // The panel flows right to left, so Cancel sits at the right edge, followed leftward
            // by OK, Delete and Add.
            buttons.Controls.AddRange(new Control[] { cancel, ok, delete, add });
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Width = 640;
            Height = 360;
        }

        /// <summary>Whether the shortcuts were changed in the dialog.</summary>
        internal bool Saved { get; private set; }

        /// <summary>The shortcuts as the dialog leaves them.</summary>
        internal UserShortcut[] Shortcuts => shortcuts.ToArray();

        /// <summary>Shows the dialog for <paramref name="command"/>, bound to it as its other dialogs are.</summary>
        internal DialogResult ShowDialog(ExternalCommandBase command, bool centerOnOwner)
        {
            Text = command.DialogCaption;
            EditorEventBinder.Bind(this, command, centerOnOwner);
            return ShowDialog(AddinContext.OwnerWindow);
        }
    }
}
