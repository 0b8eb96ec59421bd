// Stand-in for the control suite's bars (DevExpress.XtraBars): a bar manager puts each of its bars on its
// form as a ToolStrip, and each bar item as a ToolStrip button that raises the item's ItemClick; a check item's
// button stays pressed while checked, and an edit item puts its editor, a ToolStrip combo box, beside it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>The bars of a form.</summary>
    public class BarManager : Component
    {
        private Control form;
        private bool showScreenTips = true;

        public List<Bar> Bars { get; } = new List<Bar>();

        /// <summary>The form that the bars show on.</summary>
        public Control Form
        {
            get => form;
            set
            {
                form = value;
                foreach (Bar bar in Bars)
                {
                    form.Controls.Add(bar.Strip);
                }
            }
        }

        /// <summary>Whether the bars' buttons show their captions as tips.</summary>
        public bool ShowScreenTipsInToolbars
        {
            get => showScreenTips;
            set
            {
                showScreenTips = value;
                Bars.ForEach(b => b.Strip.ShowItemToolTips = value);
            }
        }
    }

    /// <summary>A tool bar of a bar manager.</summary>
    public class Bar
    {
        public Bar(BarManager manager, string barName)
        {
            BarName = barName;
            Strip.ShowItemToolTips = manager.ShowScreenTipsInToolbars;
            manager.Bars.Add(this);
            manager.Form?.Controls.Add(Strip);
        }

        public string BarName { get; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        internal ToolStrip Strip { get; } = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

        /// <summary>Shows an item on the bar: its button, and an edit item's editor after it.</summary>
        public void AddItem(BarItem item) => Strip.Items.AddRange(item.StripItems);
    }

    /// <summary>What a user may do with a bar.</summary>
    public class BarOptions
    {
        /// <summary>Whether the bar offers its menu of buttons to show or hide; the stand-in's bars have none.</summary>
        public bool AllowQuickCustomization { get; set; } = true;
    }

    /// <summary>The image of a bar item.</summary>
    public class BarItemImageOptions
    {
        private readonly ToolStripItem button;

        internal BarItemImageOptions(ToolStripItem button) { this.button = button; }

        public Image Image
        {
            get => button.Image;
            set => button.Image = value;
        }
    }

    /// <summary>A click on a bar item.</summary>
    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item) { Item = item; }

        public BarItem Item { get; }
    }

    public delegate void ItemClickEventHandler(object sender, ItemClickEventArgs e);

    /// <summary>An item of a bar.</summary>
    public abstract class BarItem : Component
    {
        protected BarItem()
        {
            Button.Click += (s, e) => ItemClick?.Invoke(this, new ItemClickEventArgs(this));
            ImageOptions = new BarItemImageOptions(Button);
        }

        internal ToolStripButton Button { get; } = new ToolStripButton { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };

        /// <summary>What the item puts on its bar.</summary>
        internal virtual ToolStripItem[] StripItems => new ToolStripItem[] { Button };

        public string Name { get; set; }

        public string Caption
        {
            get => Button.Text;
            set => Button.Text = value;
        }

        public bool Enabled
        {
            get => Button.Enabled;
            set => Button.Enabled = value;
        }

        public BarItemImageOptions ImageOptions { get; }

        public event ItemClickEventHandler ItemClick;
    }

    /// <summary>A button of a bar.</summary>
    public class BarButtonItem : BarItem
    {
    }

    /// <summary>A button of a bar that a click checks or unchecks.</summary>
    public class BarCheckItem : BarItem
    {
        public BarCheckItem()
        {
            Button.CheckOnClick = true;
            Button.CheckedChanged += (s, e) => CheckedChanged?.Invoke(this, new ItemClickEventArgs(this));
        }

        public bool Checked
        {
            get => Button.Checked;
            set => Button.Checked = value;
        }

        /// <summary>Raised when <see cref="Checked"/> changes, by a click or by code.</summary>
        public event ItemClickEventHandler CheckedChanged;
    }

    /// <summary>
    /// An editor on a bar, after its caption: a combo box that lists a look-up editor's rows (the value of the
    /// row chosen is the item's value), or takes typed text for another editor.
    /// </summary>
    public class BarEditItem : BarItem
    {
        private readonly ToolStripComboBox box = new ToolStripComboBox { AutoSize = false, Width = 120 };
        private RepositoryItem edit;
        private object editValue;
        private bool filling;

        public BarEditItem()
        {
            box.DropDown += (s, e) => FillBox();
            box.SelectedIndexChanged += (s, e) =>
            {
                if (!filling && box.SelectedItem is Choice choice)
                {
                    EditValue = choice.Value;
                }
            };
            box.TextChanged += (s, e) =>
            {
                if (!filling && !(edit is RepositoryItemLookUpEdit))
                {
                    EditValue = box.Text;
                }
            };
        }

        /// <summary>The settings of the item's editor; a look-up editor's rows are listed.</summary>
        public RepositoryItem Edit
        {
            get => edit;
            set
            {
                edit = value;
                box.DropDownStyle = edit is RepositoryItemLookUpEdit ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
                FillBox();
            }
        }

        public int EditWidth
        {
            get => box.Width;
            set => box.Width = value;
        }

        /// <summary>The editor's value: a look-up editor's value member, or the typed text.</summary>
        public object EditValue
        {
            get => editValue;
            set
            {
                if (Equals(editValue, value))
                {
                    return;
                }
                editValue = value;
                FillBox();
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler EditValueChanged;

        internal override ToolStripItem[] StripItems => new ToolStripItem[] { Button, box };

        /// <summary>Lists the look-up editor's rows with the value's row chosen, or shows the value's text.</summary>
        private void FillBox()
        {
            filling = true;
            box.Items.Clear();
            if (edit is RepositoryItemLookUpEdit lookUp)
            {
                foreach (KeyValuePair<object, object> row in lookUp.GetRows())
                {
                    int index = box.Items.Add(new Choice(row.Key, row.Value));
                    if (Equals(row.Key, editValue))
                    {
                        box.SelectedIndex = index;
                    }
                }
            }
            else
            {
                box.Text = Convert.ToString(editValue);
            }
            filling = false;
        }

        /// <summary>A row of a look-up editor: its value, shown as its display member.</summary>
        private sealed class Choice
        {
            internal Choice(object value, object display)
            {
                Value = value;
                Display = Convert.ToString(display);
            }

            internal object Value { get; }
            internal string Display { get; }

            public override string ToString() => Display;
        }
    }
}
