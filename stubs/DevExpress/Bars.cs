// Stand-in for the control suite's bars (DevExpress.XtraBars): a bar manager puts each of its bars on its
// form as a ToolStrip docked on the bar's side, or inside the bar's standalone dock control when it has one, and
// each bar item as a ToolStrip button that raises the item's ItemClick; a check item's button stays pressed while
// checked, and an edit item puts its editor, a ToolStrip combo box, beside it. The manager's dock controls (the
// areas of the form that the suite docks bars in) are plain controls: the stand-in's bars dock on the form itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraBars
{
    /// <summary>The bars of a form.</summary>
    public class BarManager : Component, ISupportInitialize
    {
        private Control form;
        private bool showScreenTips = true;

        public BarManager()
        {
        }

        public BarManager(IContainer container) : this() { container.Add(this); }

        public List<Bar> Bars { get; } = new List<Bar>();

        /// <summary>The items of the manager's bars; the items that a bar shows are the ones given to its AddItem.</summary>
        public List<BarItem> Items { get; } = new List<BarItem>();

        /// <summary>The form's dock areas, and the standalone dock controls, of the manager's bars.</summary>
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();

        /// <summary>The highest id given to an item so far; the stand-in's items have no ids.</summary>
        public int MaxItemId { get; set; }

        /// <summary>The form that the bars show on; a bar with a standalone dock control shows in that instead.</summary>
        public Control Form
        {
            get => form;
            set
            {
                form = value;
                foreach (Bar bar in Bars)
                {
                    bar.Place();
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

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }

    /// <summary>Where a bar docks.</summary>
    public enum BarDockStyle
    {
        None,
        Left,
        Top,
        Right,
        Bottom,
        Standalone
    }

    /// <summary>
    /// A dock area of a bar manager's form, at one of its sides; the suite docks the bars in it. The stand-in's
    /// bars dock on the form itself, so the area is a plain control that stays empty.
    /// </summary>
    public class BarDockControl : Control
    {
        public BarManager Manager { get; set; }
    }

    /// <summary>
    /// A dock control placed anywhere on a form (inside a tab page, a panel, ...) that shows the bars whose
    /// StandaloneBarDockControl it is, each docked at its top; with AutoSize, as tall as its bars when docked at
    /// the top or bottom of its parent or not docked.
    /// </summary>
    public class StandaloneBarDockControl : BarDockControl
    {
        public override Size GetPreferredSize(Size proposedSize) => new Size(Width, BarsHeight());

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            PerformLayout();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            PerformLayout();
        }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            bool sizesHeight = Dock == DockStyle.None || Dock == DockStyle.Top || Dock == DockStyle.Bottom;
            int height = BarsHeight();
            if (AutoSize && sizesHeight && Height != height)
            {
                Height = height;
            }
        }

        private int BarsHeight() => Controls.Cast<Control>().Sum(c => c.Height);
    }

    /// <summary>
    /// A tool bar of a bar manager: a ToolStrip on the manager's form, docked on the side that
    /// <see cref="DockStyle"/> names (a floating bar at the top), or docked at the top of its
    /// <see cref="StandaloneBarDockControl"/> when it has one.
    /// </summary>
    public class Bar
    {
        private readonly BarManager manager;
        private BarDockStyle dockStyle = BarDockStyle.Top;
        private StandaloneBarDockControl standaloneBarDockControl;

        public Bar(BarManager manager, string barName)
        {
            this.manager = manager;
            BarName = barName;
            Strip.ShowItemToolTips = manager.ShowScreenTipsInToolbars;
            manager.Bars.Add(this);
            Place();
        }

        public string BarName { get; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        internal ToolStrip Strip { get; } = new ToolStrip { Dock = System.Windows.Forms.DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

        /// <summary>The side of the form that the bar docks on; Standalone (or None) docks it at the top of where it is.</summary>
        public BarDockStyle DockStyle
        {
            get => dockStyle;
            set
            {
                dockStyle = value;
                Place();
            }
        }

        /// <summary>The bar's column among the bars docked in the same row; the stand-in's bars keep the order they were made in.</summary>
        public int DockCol { get; set; }

        /// <summary>The bar's row among the bars docked on the same side; the stand-in's bars keep the order they were made in.</summary>
        public int DockRow { get; set; }

        /// <summary>The control that the bar shows in instead of the manager's form; null for the form.</summary>
        public StandaloneBarDockControl StandaloneBarDockControl
        {
            get => standaloneBarDockControl;
            set
            {
                standaloneBarDockControl = value;
                Place();
            }
        }

        /// <summary>Shows an item on the bar: its button, and an edit item's editor after it.</summary>
        public void AddItem(BarItem item) => Strip.Items.AddRange(item.StripItems);

        /// <summary>
        /// Puts the bar's strip in its standalone dock control, else on the manager's form (nowhere while the
        /// manager has none), docked on the bar's side.
        /// </summary>
        internal void Place()
        {
            Control host = standaloneBarDockControl ?? manager.Form;
            Strip.Dock = standaloneBarDockControl != null ? System.Windows.Forms.DockStyle.Top : ToDock(dockStyle);
            if (host == null)
            {
                Strip.Parent?.Controls.Remove(Strip);
            }
            else if (Strip.Parent != host)
            {
                host.Controls.Add(Strip);
            }
        }

        private static System.Windows.Forms.DockStyle ToDock(BarDockStyle dockStyle)
        {
            switch (dockStyle)
            {
                case BarDockStyle.Left:
                    return System.Windows.Forms.DockStyle.Left;
                case BarDockStyle.Right:
                    return System.Windows.Forms.DockStyle.Right;
                case BarDockStyle.Bottom:
                    return System.Windows.Forms.DockStyle.Bottom;
                default:
                    return System.Windows.Forms.DockStyle.Top;
            }
        }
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
