// Stand-in for the control suite's bars (DevExpress.XtraBars): a bar manager puts each of its bars on its
// form as a ToolStrip, and each bar item as a ToolStrip button that raises the item's ItemClick.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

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
        internal ToolStrip Strip { get; } = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

        /// <summary>Shows an item as a button of the bar.</summary>
        public void AddItem(BarItem item) => Strip.Items.Add(item.Button);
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
}
