using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>
    /// A dialog's command button: its text, its tip, its icon from the add-in's resources, and, with
    /// <see cref="CloseForm"/>, the confirming close of its form.
    /// </summary>
    internal class ActionButton : SimpleButton
    {
        private readonly ToolTip tip = new ToolTip();
        private string resourceKey;
        private bool showIcon;

        public ActionButton()
        {
            TextImageRelation = TextImageRelation.ImageBeforeText;
            Click += (sender, e) =>
            {
                Form form = FindForm();
                if (CloseForm && form != null)
                {
                    form.DialogResult = DialogResult.OK;
                }
            };
        }

        public string ButtonText
        {
            get => Text;
            set => Text = value;
        }

        /// <summary>Whether a click closes the form with OK.</summary>
        public bool CloseForm { get; set; }

        /// <summary>The button's tip.</summary>
        public string Description
        {
            get => tip.GetToolTip(this);
            set => tip.SetToolTip(this, value);
        }

        public bool HasBorder
        {
            get => FlatAppearance.BorderSize > 0;
            set
            {
                FlatStyle = FlatStyle.Flat;
                FlatAppearance.BorderSize = value ? 1 : 0;
            }
        }

        /// <summary>Whether the button is its form's main one, shown in bold.</summary>
        public bool IsPrimary
        {
            get => Font.Bold;
            set => Font = new Font(Font, value ? FontStyle.Bold : FontStyle.Regular);
        }

        /// <summary>Whether the button can be pressed.</summary>
        public bool IsActive
        {
            get => Enabled;
            set => Enabled = value;
        }

        /// <summary>The name of the button's icon among the add-in's embedded resources.</summary>
        public string ResourceKey
        {
            get => resourceKey;
            set
            {
                resourceKey = value;
                LoadIcon();
            }
        }

        public bool ShowIcon
        {
            get => showIcon;
            set
            {
                showIcon = value;
                LoadIcon();
            }
        }

        private void LoadIcon()
        {
            using (Stream icon = showIcon && resourceKey != null ? ResourceLoader.GetEmbededResource(resourceKey) : null)
            {
                Image = icon == null ? null : Image.FromStream(icon);
            }
        }

        /// <summary>As a dialog's button row: the OK button's text.</summary>
        public string OkCaption
        {
            get => Text;
            set => Text = value;
        }

        public bool OkVisible
        {
            get => Visible;
            set => Visible = value;
        }

        /// <summary>The text of the Cancel button that a dialog's button row adds beside OK.</summary>
        public string CancelCaption { get; set; }

        public bool CancelVisible { get; set; }

        /// <summary>The text of a dialog's Help button, which shows where the dialog has help.</summary>
        public string HelpCaption { get; set; }

        public bool HelpVisible { get; set; }

        /// <summary>
        /// Whether the button is its dialog's button row: it takes its place at the dialog's foot as the OK button, with
        /// a Cancel button beside it when that is visible.
        /// </summary>
        public bool IsDialog { get; set; }

        /// <summary>Runs <paramref name="action"/> each time the button is pressed.</summary>
        internal void SetAction(Action action) => Click += (sender, e) => action();

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (!IsDialog || Parent == null)
            {
                return;
            }
            Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            Size = new Size(75, 23);
            Location = new Point(Parent.ClientSize.Width - 162, Parent.ClientSize.Height - 31);
            DialogResult = DialogResult.OK;
            var cancel = new SimpleButton { Text = CancelCaption, Visible = CancelVisible, DialogResult = DialogResult.Cancel, Anchor = Anchor, Size = Size, Location = new Point(Location.X + 81, Location.Y) };
            Parent.Controls.Add(cancel);
            if (FindForm() is Form form)
            {
                form.AcceptButton = this;
                form.CancelButton = cancel;
            }
        }

        /// <summary>The configuration editor <paramref name="form"/>, which a dialog's buttons act on.</summary>
        internal static SelectionFilterFormBase Invoke(SelectionFilterFormBase form) => form;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                tip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
