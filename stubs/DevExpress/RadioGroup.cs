// Stand-in for the control suite's radio group editor (DevExpress.XtraEditors.RadioGroup): a Panel with one
// WinForms RadioButton for each item of its settings' Items, one under the other, showing the item's description;
// the editor's value is the checked item's value. Its settings (RepositoryItemRadioGroup) and its items
// (RadioGroupItem, RadioGroupItemCollection) are here too.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A group of radio buttons, one for each item of <see cref="Properties"/>' Items, of which one at most is
    /// checked; its value is the checked item's value.
    /// </summary>
    public class RadioGroup : Panel, BaseEdit, BaseControl
    {
        private const int RowHeight = 26;

        public RadioGroup()
        {
            BorderStyle = BorderStyle.FixedSingle;
            Properties = new RepositoryItemRadioGroup();
            Properties.Items.Changed += (sender, e) => FillButtons();
        }

        /// <summary>The editor's settings: its items.</summary>
        public RepositoryItemRadioGroup Properties { get; }

        /// <summary>
        /// The checked item's value, null when none is checked; setting it checks the item whose value equals it,
        /// and none when no item's value does.
        /// </summary>
        public object EditValue
        {
            get => (Buttons.FirstOrDefault(b => b.Checked)?.Tag as RadioGroupItem)?.Value;
            set
            {
                RadioButton match = value == null ? null : Buttons.FirstOrDefault(b => Equals(((RadioGroupItem)b.Tag).Value, value));
                foreach (RadioButton button in Buttons)
                {
                    button.Checked = button == match;
                }
            }
        }

        private IEnumerable<RadioButton> Buttons => Controls.OfType<RadioButton>().Where(b => b.Tag is RadioGroupItem).ToList();

        /// <summary>Makes one button for each item, in the items' order, keeping the checked value where an item still has it.</summary>
        private void FillButtons()
        {
            object value = EditValue;
            SuspendLayout();
            foreach (RadioButton old in Buttons)
            {
                Controls.Remove(old);
                old.Dispose();
            }
            int top = 2;
            foreach (RadioGroupItem item in Properties.Items)
            {
                Controls.Add(new RadioButton
                {
                    Text = item.Description,
                    Tag = item,
                    Location = new Point(6, top),
                    Size = new Size(Math.Max(ClientSize.Width - 12, 60), RowHeight - 4),
                    Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
                });
                top += RowHeight;
            }
            ResumeLayout();
            EditValue = value;
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>The settings of a radio group editor: its items.</summary>
    public class RepositoryItemRadioGroup : RepositoryItem
    {
        /// <summary>The items, each shown as a radio button.</summary>
        public RadioGroupItemCollection Items { get; } = new RadioGroupItemCollection();
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>An item of a radio group: the value that it stands for and the text that its button shows.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        /// <summary>The editor's value while the item is checked.</summary>
        public object Value { get; }

        /// <summary>The text of the item's button.</summary>
        public string Description { get; }
    }

    /// <summary>The items of a radio group; every change shows at once as the group's buttons.</summary>
    public class RadioGroupItemCollection : Collection<RadioGroupItem>
    {
        /// <summary>Raised after the items change.</summary>
        internal event EventHandler Changed;

        /// <summary>Adds the items after the others.</summary>
        public void AddRange(RadioGroupItem[] items)
        {
            foreach (RadioGroupItem item in items)
            {
                Items.Add(item);
            }
            OnChanged();
        }

        protected override void InsertItem(int index, RadioGroupItem item)
        {
            base.InsertItem(index, item);
            OnChanged();
        }

        protected override void SetItem(int index, RadioGroupItem item)
        {
            base.SetItem(index, item);
            OnChanged();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            OnChanged();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            OnChanged();
        }

        private void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
    }
}
