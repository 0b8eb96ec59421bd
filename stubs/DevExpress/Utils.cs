// Stand-in for the control suite's utilities (DevExpress.Utils): the tool tip controller, which asks its
// GetActiveObjectInfo for the object under the mouse on a control that uses it and shows the answer's text (and
// image) in a System.Windows.Forms.ToolTip, the arguments of a hyperlink label's click, the three-state boolean of
// the suite's options, and the appearance (colours, font and text alignment) that a grid row, cell or header or a
// combo box item is painted with.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    /// <summary>The tip of an object: its text and, optionally, an image shown beside the text.</summary>
    public class ToolTipControlInfo
    {
        public ToolTipControlInfo()
        {
        }

        public ToolTipControlInfo(object @object, string text)
        {
            Object = @object;
            Text = text;
        }

        /// <summary>The object that the tip is about; the tip stays up while the mouse stays on the same object.</summary>
        public object Object { get; set; }

        public string Text { get; set; }
        public Image ToolTipImage { get; set; }
    }

    /// <summary>Asks for the tip of what is under the mouse on a control; a handler that leaves <see cref="Info"/> null shows none.</summary>
    public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
    {
        public ToolTipControllerGetActiveObjectInfoEventArgs(Control selectedControl, Point controlMousePosition)
        {
            SelectedControl = selectedControl;
            ControlMousePosition = controlMousePosition;
        }

        /// <summary>The control that uses the controller, such as a grid control, also when the mouse is on one of its inner controls.</summary>
        public Control SelectedControl { get; }

        /// <summary>The mouse position in <see cref="SelectedControl"/>'s coordinates.</summary>
        public Point ControlMousePosition { get; }

        public ToolTipControlInfo Info { get; set; }
    }

    public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

    /// <summary>
    /// Shows the tips of the controls that use it (a grid control's ToolTipController): as the mouse moves on
    /// such a control or any control inside it, GetActiveObjectInfo tells the tip of what is under it, which
    /// shows after <see cref="InitialDelay"/> and stays while the mouse stays on the same object.
    /// </summary>
    public class ToolTipController : Component
    {
        private const int Gap = 4;
        private const int MaxImageSide = 256;
        private readonly ToolTip toolTip = new ToolTip { OwnerDraw = true };
        private readonly Timer timer = new Timer();
        private readonly Dictionary<Control, Control> users = new Dictionary<Control, Control>();
        private ToolTipControlInfo tip;
        private Control tipControl;
        private Point tipPoint;
        private Control lastControl;
        private Point lastPoint;

        public ToolTipController()
        {
            timer.Tick += (s, e) => ShowTip();
            toolTip.Popup += OnPopup;
            toolTip.Draw += OnDraw;
        }

        public ToolTipController(IContainer container) : this() { container.Add(this); }

        /// <summary>The time in milliseconds that the mouse rests on an object before its tip shows.</summary>
        public int InitialDelay { get; set; } = 500;

        /// <summary>The time in milliseconds that a tip stays up.</summary>
        public int AutoPopDelay { get; set; } = 5000;

        /// <summary>Asks for the tip of the object under the mouse.</summary>
        public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

        /// <summary>Shows the tips of <paramref name="control"/> and of the controls inside it, now and later added.</summary>
        internal void Attach(Control control) => Hook(control, control);

        /// <summary>Stops showing the tips of <paramref name="control"/>.</summary>
        internal void Detach(Control control)
        {
            HideTip();
            foreach (Control hooked in users.Where(u => u.Value == control).Select(u => u.Key).ToList())
            {
                Unhook(hooked);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (Control hooked in users.Keys.ToList())
                {
                    Unhook(hooked);
                }
                timer.Dispose();
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }

        private void Hook(Control control, Control user)
        {
            if (users.ContainsKey(control))
            {
                return;
            }
            users[control] = user;
            control.MouseMove += OnMouseMove;
            control.MouseLeave += OnMouseLeave;
            control.MouseDown += OnMouseDown;
            control.ControlAdded += OnControlAdded;
            control.Disposed += OnDisposed;
            foreach (Control child in control.Controls)
            {
                Hook(child, user);
            }
        }

        private void Unhook(Control control)
        {
            users.Remove(control);
            control.MouseMove -= OnMouseMove;
            control.MouseLeave -= OnMouseLeave;
            control.MouseDown -= OnMouseDown;
            control.ControlAdded -= OnControlAdded;
            control.Disposed -= OnDisposed;
        }

        private void OnControlAdded(object sender, ControlEventArgs e)
        {
            if (users.TryGetValue((Control)sender, out Control user))
            {
                Hook(e.Control, user);
            }
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            if (sender == tipControl)
            {
                HideTip();
            }
            Unhook((Control)sender);
        }

        /// <summary>Asks for the tip under the mouse: a new object's tip shows after the delay, no tip hides the shown one.</summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var control = (Control)sender;
            if (!users.TryGetValue(control, out Control user) || (control == lastControl && e.Location == lastPoint))
            {
                return;
            }
            lastControl = control;
            lastPoint = e.Location;
            Point position = user.PointToClient(control.PointToScreen(e.Location));
            var args = new ToolTipControllerGetActiveObjectInfoEventArgs(user, position);
            GetActiveObjectInfo?.Invoke(this, args);
            ToolTipControlInfo info = args.Info;
            if (info == null || (string.IsNullOrEmpty(info.Text) && info.ToolTipImage == null))
            {
                HideTip();
                return;
            }
            if (tip != null && tipControl == control && Equals(tip.Object, info.Object) && tip.Text == info.Text)
            {
                return;
            }
            HideTip();
            tip = info;
            tipControl = control;
            tipPoint = e.Location;
            timer.Interval = Math.Max(1, InitialDelay);
            timer.Start();
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            lastControl = null;
            HideTip();
        }

        private void OnMouseDown(object sender, MouseEventArgs e) => HideTip();

        /// <summary>Shows the waiting tip under the mouse.</summary>
        private void ShowTip()
        {
            timer.Stop();
            if (tip == null || tipControl == null || tipControl.IsDisposed || !tipControl.IsHandleCreated)
            {
                return;
            }
            toolTip.Show(string.IsNullOrEmpty(tip.Text) ? " " : tip.Text, tipControl, tipPoint.X, tipPoint.Y + SystemInformation.CursorSize.Height / 2 + Gap, Math.Max(1, AutoPopDelay));
        }

        private void HideTip()
        {
            timer.Stop();
            if (tipControl != null && !tipControl.IsDisposed && tipControl.IsHandleCreated)
            {
                toolTip.Hide(tipControl);
            }
            tip = null;
            tipControl = null;
        }

        /// <summary>The tip's size: its text's, and its image's beside the text.</summary>
        private void OnPopup(object sender, PopupEventArgs e)
        {
            Size text = TextRenderer.MeasureText(tip?.Text ?? "", SystemFonts.StatusFont ?? Control.DefaultFont);
            Size image = ImageSize();
            e.ToolTipSize = new Size(text.Width + image.Width + (image.Width > 0 ? Gap : 0) + 2 * Gap, Math.Max(text.Height, image.Height) + 2 * Gap);
        }

        private void OnDraw(object sender, DrawToolTipEventArgs e)
        {
            e.DrawBackground();
            e.DrawBorder();
            Size image = ImageSize();
            if (image.Width > 0)
            {
                e.Graphics.DrawImage(tip.ToolTipImage, new Rectangle(e.Bounds.X + Gap, e.Bounds.Y + Gap, image.Width, image.Height));
            }
            int left = Gap + image.Width + (image.Width > 0 ? Gap : 0);
            var bounds = new Rectangle(e.Bounds.X + left, e.Bounds.Y, e.Bounds.Width - left, e.Bounds.Height);
            TextRenderer.DrawText(e.Graphics, tip?.Text ?? "", SystemFonts.StatusFont ?? Control.DefaultFont, bounds, SystemColors.InfoText, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix);
        }

        /// <summary>The size that the tip's image shows at: its own, scaled down to fit a square of <see cref="MaxImageSide"/>.</summary>
        private Size ImageSize()
        {
            Image image = tip?.ToolTipImage;
            if (image == null || image.Width <= 0 || image.Height <= 0)
            {
                return Size.Empty;
            }
            float scale = Math.Min(1f, Math.Min((float)MaxImageSide / image.Width, (float)MaxImageSide / image.Height));
            return new Size((int)(image.Width * scale), (int)(image.Height * scale));
        }
    }

    /// <summary>A click on a hyperlink label's link.</summary>
    public class HyperlinkClickEventArgs : EventArgs
    {
        /// <summary>The link's target.</summary>
        public string Link { get; set; }

        /// <summary>The link's text.</summary>
        public string Text { get; set; }

        public MouseEventArgs MouseArgs { get; set; }
    }

    public delegate void HyperlinkClickEventHandler(object sender, HyperlinkClickEventArgs e);

    /// <summary>An option that is on, off, or left to what the control does by default.</summary>
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }

    /// <summary>Where a text stands across its space: as the control does by default, at the start, in the middle or at the end.</summary>
    public enum HorzAlignment
    {
        Default,
        Near,
        Center,
        Far
    }

    /// <summary>How an appearance lays its text out; a grid column's cells and header show their horizontal alignment.</summary>
    public class TextOptions
    {
        private HorzAlignment hAlignment;

        internal TextOptions()
        {
        }

        /// <summary>Raised when an option changes, so that what the appearance paints shows it.</summary>
        internal event EventHandler Changed;

        /// <summary>The horizontal alignment of the text; Default leaves it to what is painted.</summary>
        public HorzAlignment HAlignment
        {
            get => hAlignment;
            set
            {
                hAlignment = value;
                Changed?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>Which settings of an appearance are used; setting a value of the appearance turns its flag on.</summary>
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
        public bool UseForeColor { get; set; }
        public bool UseFont { get; set; }
    }

    /// <summary>
    /// The colours, font and text layout that something is painted with. A colour or font that is set is used (its
    /// flag in <see cref="Options"/> turns on); the font of an appearance that has none set is the default font of
    /// what it paints.
    /// </summary>
    public class AppearanceObject
    {
        private readonly Func<Font> defaultFont;
        private Color backColor;
        private Color foreColor;
        private Font font;

        /// <summary>An appearance whose font, until one is set, is <paramref name="defaultFont"/>'s.</summary>
        internal AppearanceObject(Func<Font> defaultFont) { this.defaultFont = defaultFont; }

        public AppearanceOptions Options { get; } = new AppearanceOptions();

        /// <summary>How the text is laid out: its horizontal alignment.</summary>
        public TextOptions TextOptions { get; } = new TextOptions();

        public Color BackColor
        {
            get => backColor;
            set
            {
                backColor = value;
                Options.UseBackColor = !value.IsEmpty;
            }
        }

        public Color ForeColor
        {
            get => foreColor;
            set
            {
                foreColor = value;
                Options.UseForeColor = !value.IsEmpty;
            }
        }

        /// <summary>The font that is set, else the default font of what the appearance paints.</summary>
        public Font Font
        {
            get => font ?? defaultFont() ?? Control.DefaultFont;
            set
            {
                font = value;
                Options.UseFont = value != null;
            }
        }
    }
}
