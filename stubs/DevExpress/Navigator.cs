// Stand-in for the control suite's data navigator (DevExpress.XtraEditors.ControlNavigator): a small ToolStrip
// of buttons whose clicks raise ButtonClick, then do the button's own action unless a handler handled it.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    /// <summary>What a navigator's button does.</summary>
    public enum NavigatorButtonType
    {
        Custom,
        First,
        PrevPage,
        Prev,
        Next,
        NextPage,
        Last,
        Append,
        Remove,
        Edit,
        EndEdit,
        CancelEdit
    }

    /// <summary>A button of a navigator.</summary>
    public class NavigatorButton
    {
        internal NavigatorButton(NavigatorButtonType buttonType, string text, string hint)
        {
            ButtonType = buttonType;
            Item = new ToolStripButton(text) { ToolTipText = hint, DisplayStyle = ToolStripItemDisplayStyle.Text };
        }

        public NavigatorButtonType ButtonType { get; }

        public bool Visible
        {
            get => Item.Available;
            set => Item.Available = value;
        }

        public bool Enabled
        {
            get => Item.Enabled;
            set => Item.Enabled = value;
        }

        internal ToolStripButton Item { get; }
    }

    /// <summary>The buttons of a navigator: move to the first, previous, next or last record, add one, remove the selected ones.</summary>
    public class NavigatorButtons
    {
        internal NavigatorButtons()
        {
            First = new NavigatorButton(NavigatorButtonType.First, "|<", "First");
            Prev = new NavigatorButton(NavigatorButtonType.Prev, "<", "Previous");
            Next = new NavigatorButton(NavigatorButtonType.Next, ">", "Next");
            Last = new NavigatorButton(NavigatorButtonType.Last, ">|", "Last");
            Append = new NavigatorButton(NavigatorButtonType.Append, "+", "Append");
            Remove = new NavigatorButton(NavigatorButtonType.Remove, "-", "Delete");
        }

        public NavigatorButton First { get; }
        public NavigatorButton Prev { get; }
        public NavigatorButton Next { get; }
        public NavigatorButton Last { get; }
        public NavigatorButton Append { get; }
        public NavigatorButton Remove { get; }

        internal NavigatorButton[] All => new[] { First, Prev, Next, Last, Append, Remove };
    }

    /// <summary>A click on a navigator's button; a handler that sets <see cref="Handled"/> stops the button's own action.</summary>
    public class NavigatorButtonClickEventArgs : EventArgs
    {
        public NavigatorButtonClickEventArgs(NavigatorButton button) { Button = button; }

        public NavigatorButton Button { get; }
        public bool Handled { get; set; }
    }

    public delegate void NavigatorButtonClickEventHandler(object sender, NavigatorButtonClickEventArgs e);

    /// <summary>A navigator: a ToolStrip of its buttons.</summary>
    public class ControlNavigator : ToolStrip
    {
        public ControlNavigator()
        {
            GripStyle = ToolStripGripStyle.Hidden;
            foreach (NavigatorButton button in Buttons.All)
            {
                Items.Add(button.Item);
                button.Item.Click += (s, e) => OnButtonClick(button);
            }
        }

        public NavigatorButtons Buttons { get; } = new NavigatorButtons();

        public event NavigatorButtonClickEventHandler ButtonClick;

        /// <summary>Does a button's own action; the grid's navigator moves, adds and removes its view's rows.</summary>
        internal virtual void DoAction(NavigatorButtonType buttonType)
        {
        }

        private void OnButtonClick(NavigatorButton button)
        {
            var e = new NavigatorButtonClickEventArgs(button);
            ButtonClick?.Invoke(this, e);
            if (!e.Handled)
            {
                DoAction(button.ButtonType);
            }
        }
    }
}
