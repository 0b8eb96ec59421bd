// Stand-in for the control suite's checked combo box (DevExpress.XtraEditors.CheckedComboBoxEdit): a ComboBox
// whose drop-down, a ToolStripDropDown in place of the combo's own list, lists its items with check boxes. Its
// value is the checked items' values joined by the separator character; setting the value checks the items that
// it lists (also items added later), and checking or unchecking an item sets the value to the checked items'.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An item of a checked list: its value, the text that shows it, and whether it is checked.</summary>
    public class CheckedListBoxItem
    {
        private CheckState checkState;

        public CheckedListBoxItem()
        {
        }

        public CheckedListBoxItem(object value) : this(value, null, CheckState.Unchecked)
        {
        }

        public CheckedListBoxItem(object value, bool isChecked) : this(value, null, isChecked ? CheckState.Checked : CheckState.Unchecked)
        {
        }

        public CheckedListBoxItem(object value, CheckState checkState) : this(value, null, checkState)
        {
        }

        public CheckedListBoxItem(object value, string description) : this(value, description, CheckState.Unchecked)
        {
        }

        public CheckedListBoxItem(object value, string description, CheckState checkState)
        {
            Value = value;
            Description = description;
            this.checkState = checkState;
        }

        public object Value { get; set; }

        /// <summary>The text that shows the item; the value's when none is set.</summary>
        public string Description { get; set; }

        public CheckState CheckState
        {
            get => checkState;
            set
            {
                if (checkState == value)
                {
                    return;
                }
                checkState = value;
                CheckStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Whether a user may check or uncheck the item.</summary>
        public bool Enabled { get; set; } = true;

        internal event EventHandler CheckStateChanged;

        public override string ToString() => Description ?? Convert.ToString(Value, CultureInfo.CurrentCulture) ?? "";
    }

    /// <summary>The items of a checked list; tells its editor of items added and removed and of their checks.</summary>
    public class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
        /// <summary>Raised when an item is added, with the item.</summary>
        internal event EventHandler ItemAdded;

        /// <summary>Raised when items are removed.</summary>
        internal event EventHandler ItemsRemoved;

        /// <summary>Raised when an item is checked or unchecked, with the item.</summary>
        internal event EventHandler ItemCheckStateChanged;

        /// <summary>Adds an unchecked item with <paramref name="value"/> (or the item itself, when it is one); its index.</summary>
        public int Add(object value) => AddItem(value as CheckedListBoxItem ?? new CheckedListBoxItem(value));

        public int Add(object value, bool isChecked) => AddItem(new CheckedListBoxItem(value, isChecked));

        public int Add(object value, CheckState checkState) => AddItem(new CheckedListBoxItem(value, checkState));

        public int Add(object value, string description) => AddItem(new CheckedListBoxItem(value, description));

        public int Add(object value, string description, CheckState checkState) => AddItem(new CheckedListBoxItem(value, description, checkState));

        public void AddRange(CheckedListBoxItem[] items)
        {
            foreach (CheckedListBoxItem item in items)
            {
                Add(item);
            }
        }

        /// <summary>Whether an item is <paramref name="value"/> or has it as its value.</summary>
        public bool Contains(object value) => this.Any(item => ReferenceEquals(item, value) || Equals(item.Value, value));

        protected override void InsertItem(int index, CheckedListBoxItem item)
        {
            base.InsertItem(index, item);
            item.CheckStateChanged += OnItemCheckStateChanged;
            ItemAdded?.Invoke(item, EventArgs.Empty);
        }

        protected override void SetItem(int index, CheckedListBoxItem item)
        {
            this[index].CheckStateChanged -= OnItemCheckStateChanged;
            base.SetItem(index, item);
            item.CheckStateChanged += OnItemCheckStateChanged;
            ItemsRemoved?.Invoke(this, EventArgs.Empty);
            ItemAdded?.Invoke(item, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].CheckStateChanged -= OnItemCheckStateChanged;
            base.RemoveItem(index);
            ItemsRemoved?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (CheckedListBoxItem item in this)
            {
                item.CheckStateChanged -= OnItemCheckStateChanged;
            }
            base.ClearItems();
            ItemsRemoved?.Invoke(this, EventArgs.Empty);
        }

        private int AddItem(CheckedListBoxItem item)
        {
            base.Add(item);
            return Count - 1;
        }

        private void OnItemCheckStateChanged(object sender, EventArgs e) => ItemCheckStateChanged?.Invoke(sender, e);
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a checked combo box: its items, the character between the values, and its drop-down's rows.</summary>
    public class RepositoryItemCheckedComboBoxEdit : RepositoryItem
    {
        private char separatorChar = ',';

        internal event EventHandler SeparatorChanged;

        public CheckedListBoxItemCollection Items { get; } = new CheckedListBoxItemCollection();

        /// <summary>The character between the checked values in the editor's value and text.</summary>
        public char SeparatorChar
        {
            get => separatorChar;
            set
            {
                separatorChar = value;
                SeparatorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The height of the drop-down's rows; 0 for the font's.</summary>
        public int DropDownItemHeight { get; set; }

        /// <summary>The number of rows that the drop-down shows before it scrolls.</summary>
        public int DropDownRows { get; set; } = 7;
    }
}

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A combo box whose drop-down lists its items with check boxes. <see cref="EditValue"/> is the checked values
    /// joined by <see cref="RepositoryItemCheckedComboBoxEdit.SeparatorChar"/>, and the text shows them. A changed
    /// value, by a check in the drop-down or by code, raises EditValueChanged and SelectedValueChanged.
    /// </summary>
    public class CheckedComboBoxEdit : ComboBox, BaseEdit, BaseControl
    {
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONDBLCLK = 0x0203;
        private readonly ToolStripDropDown popup;
        private readonly CheckList list;
        private List<string> values = new List<string>();
        private string shownText = "";
        private bool syncing;

        public CheckedComboBoxEdit()
        {
            DropDownHeight = 1;
            IntegralHeight = false;
            Properties = new RepositoryItemCheckedComboBoxEdit();
            Properties.Items.ItemAdded += (s, e) => OnItemAdded((CheckedListBoxItem)s);
            Properties.Items.ItemsRemoved += (s, e) => list.Reload();
            Properties.Items.ItemCheckStateChanged += (s, e) => OnItemChecked();
            Properties.SeparatorChanged += (s, e) => ShowValues();
            list = new CheckList(this);
            var host = new ToolStripControlHost(list) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty };
            popup = new ToolStripDropDown { AutoSize = false, Padding = Padding.Empty };
            popup.Items.Add(host);
            popup.Closed += (s, e) => Focus();
        }

        public RepositoryItemCheckedComboBoxEdit Properties { get; }

        /// <summary>The checked values joined by the separator character; "" when none is checked.</summary>
        public object EditValue
        {
            get => string.Join(Properties.SeparatorChar.ToString(), values);
            set => SetValues(Parse(Convert.ToString(value, CultureInfo.CurrentCulture)));
        }

        /// <summary>Raised when <see cref="EditValue"/> changes, by a check in the drop-down or by code.</summary>
        public event EventHandler EditValueChanged;

        /// <summary>Whether the drop-down with the check boxes is open.</summary>
        public bool IsPopupOpen => popup.Visible;

        /// <summary>Opens the drop-down with the items' check boxes under the editor.</summary>
        public void ShowPopup()
        {
            if (popup.Visible)
            {
                return;
            }
            list.Reload();
            int rows = Math.Max(1, Math.Min(Properties.Items.Count, Properties.DropDownRows));
            var size = new Size(Math.Max(Width, 60), rows * list.ItemHeight + 2);
            popup.Size = size;
            popup.Items[0].Size = size;
            list.Bounds = new Rectangle(Point.Empty, size);
            popup.Show(this, new Point(0, Height));
            list.Focus();
        }

        /// <summary>Closes the drop-down.</summary>
        public void ClosePopup() => popup.Close();

        /// <summary>Checks or unchecks an item, as a click on its check box in the drop-down does.</summary>
        internal void Toggle(CheckedListBoxItem item)
        {
            if (Properties.ReadOnly || !item.Enabled)
            {
                return;
            }
            item.CheckState = item.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
        }

        /// <summary>A press on the editor opens the check boxes in place of the combo's own list.</summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_LBUTTONDOWN || m.Msg == WM_LBUTTONDBLCLK)
            {
                Focus();
                ShowPopup();
                return;
            }
            base.WndProc(ref m);
        }

        /// <summary>The combo's own list, opened by a key, gives way to the check boxes.</summary>
        protected override void OnDropDown(EventArgs e)
        {
            base.OnDropDown(e);
            BeginInvoke((Action)(() =>
            {
                DroppedDown = false;
                ShowPopup();
            }));
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
            {
                e.Handled = true;
                ShowPopup();
                return;
            }
            base.OnKeyDown(e);
        }

        /// <summary>A typed text becomes the value: the values that it lists.</summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            if (Text != shownText)
            {
                EditValue = Text;
                ShowValues();
            }
            base.OnValidating(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                popup.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>The values that a text lists: its parts between separator characters, trimmed, without repeats.</summary>
        private List<string> Parse(string text) =>
            (text ?? "").Split(Properties.SeparatorChar).Select(v => v.Trim()).Where(v => v.Length > 0).Distinct().ToList();

        private static string ValueText(CheckedListBoxItem item) => Convert.ToString(item.Value, CultureInfo.CurrentCulture) ?? "";

        /// <summary>Makes <paramref name="newValues"/> the value: checks the items that it lists, unchecks the others, and tells of the change.</summary>
        private void SetValues(List<string> newValues)
        {
            bool changed = !newValues.SequenceEqual(values);
            values = newValues;
            syncing = true;
            try
            {
                foreach (CheckedListBoxItem item in Properties.Items)
                {
                    item.CheckState = values.Contains(ValueText(item)) ? CheckState.Checked : CheckState.Unchecked;
                }
            }
            finally
            {
                syncing = false;
            }
            ShowValues();
            list.Invalidate();
            if (changed)
            {
                EditValueChanged?.Invoke(this, EventArgs.Empty);
                OnSelectedValueChanged(EventArgs.Empty);
            }
        }

        /// <summary>An item that the value lists comes checked; a checked one adds its value to the value.</summary>
        private void OnItemAdded(CheckedListBoxItem item)
        {
            if (item.CheckState == CheckState.Checked && !values.Contains(ValueText(item)))
            {
                SetValues(values.Concat(new[] { ValueText(item) }).ToList());
            }
            else if (values.Contains(ValueText(item)))
            {
                syncing = true;
                item.CheckState = CheckState.Checked;
                syncing = false;
            }
            list.Reload();
        }

        /// <summary>A check changed by a user or by code: the value becomes the checked items' values.</summary>
        private void OnItemChecked()
        {
            if (!syncing)
            {
                SetValues(Properties.Items.Where(i => i.CheckState == CheckState.Checked).Select(ValueText).Distinct().ToList());
            }
        }

        /// <summary>Shows the value: the values joined by the separator character and a space.</summary>
        private void ShowValues()
        {
            shownText = string.Join(Properties.SeparatorChar + " ", values);
            Text = shownText;
        }

        /// <summary>The drop-down's list: a row an item, each with its check box, which a click or the space bar toggles.</summary>
        private sealed class CheckList : ListBox
        {
            private const int BoxSize = 13;
            private readonly CheckedComboBoxEdit owner;

            internal CheckList(CheckedComboBoxEdit owner)
            {
                this.owner = owner;
                DrawMode = DrawMode.OwnerDrawFixed;
                IntegralHeight = false;
                BorderStyle = BorderStyle.FixedSingle;
            }

            /// <summary>Lists the editor's items again, with the row height of its settings.</summary>
            internal void Reload()
            {
                Font = owner.Font;
                int height = owner.Properties.DropDownItemHeight > 0 ? owner.Properties.DropDownItemHeight : Math.Max(Font.Height, BoxSize) + 4;
                if (ItemHeight != height)
                {
                    ItemHeight = height;
                }
                int selected = SelectedIndex;
                BeginUpdate();
                Items.Clear();
                Items.AddRange(owner.Properties.Items.Cast<object>().ToArray());
                SelectedIndex = Math.Min(selected, Items.Count - 1);
                EndUpdate();
            }

            protected override void OnDrawItem(DrawItemEventArgs e)
            {
                if (e.Index < 0 || e.Index >= Items.Count)
                {
                    return;
                }
                e.DrawBackground();
                var item = (CheckedListBoxItem)Items[e.Index];
                var box = new Rectangle(e.Bounds.X + 3, e.Bounds.Y + (e.Bounds.Height - BoxSize) / 2, BoxSize, BoxSize);
                ButtonState state = (item.CheckState == CheckState.Checked ? ButtonState.Checked : ButtonState.Normal) | (item.Enabled ? 0 : ButtonState.Inactive);
                ControlPaint.DrawCheckBox(e.Graphics, box, state | ButtonState.Flat);
                var text = new Rectangle(box.Right + 4, e.Bounds.Y, e.Bounds.Width - box.Right - 4, e.Bounds.Height);
                TextRenderer.DrawText(e.Graphics, item.ToString(), e.Font, text, item.Enabled ? e.ForeColor : SystemColors.GrayText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix);
                e.DrawFocusRectangle();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                int index = IndexFromPoint(e.Location);
                if (e.Button == MouseButtons.Left && index >= 0 && index < Items.Count)
                {
                    owner.Toggle((CheckedListBoxItem)Items[index]);
                    Invalidate();
                }
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Space && SelectedIndex >= 0)
                {
                    owner.Toggle((CheckedListBoxItem)Items[SelectedIndex]);
                    Invalidate();
                    e.Handled = true;
                }
                else if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    owner.ClosePopup();
                    e.Handled = true;
                }
                base.OnKeyDown(e);
            }
        }
    }
}
