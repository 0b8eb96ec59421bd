// Stand-in for the control suite's editors (DevExpress.XtraEditors): forms, the check box and combo box
// editors, the check button, the checked list, the hyperlink label and the input box, each on the nearest
// WinForms control, and the editor settings (repository items) that a grid's cells and a bar's edit item take.
// A combo box whose settings have a DrawItem handler draws its items itself, asking the handler to paint each
// one first. A combo box editor asks its EditValueChanging handlers before its value changes and keeps the old
// value when one of them cancels.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>The suite's form.</summary>
    public class XtraForm : Form
    {
    }

    /// <summary>A control of the suite; implemented by the editor and label controls.</summary>
    public interface BaseControl
    {
    }

    /// <summary>A label.</summary>
    public class LabelControl : Label, BaseControl
    {
        public LabelControl() { AutoSize = true; }
    }

    /// <summary>A label that shows its text as a link: a click on it raises HyperlinkClick as well as Click.</summary>
    public class HyperlinkLabelControl : LinkLabel, BaseControl
    {
        public HyperlinkLabelControl() { AutoSize = true; }

        /// <summary>Raised when the link is clicked, with the link's target: the link's data, or the text when it has none.</summary>
        public event HyperlinkClickEventHandler HyperlinkClick;

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            base.OnLinkClicked(e);
            HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs { Link = e.Link?.LinkData as string ?? Text, Text = Text, MouseArgs = new MouseEventArgs(e.Button, 1, 0, 0, 0) });
        }
    }

    /// <summary>A text editor.</summary>
    public class TextEdit : TextBox, BaseEdit, BaseControl
    {
        public object EditValue
        {
            get => Text;
            set => Text = Convert.ToString(value);
        }
    }

    /// <summary>A button.</summary>
    public class SimpleButton : Button
    {
    }

    /// <summary>The image of a button.</summary>
    public class SimpleButtonImageOptions
    {
        private readonly ButtonBase button;

        internal SimpleButtonImageOptions(ButtonBase button) { this.button = button; }

        public Image Image
        {
            get => button.Image;
            set => button.Image = value;
        }
    }

    /// <summary>
    /// A button that a click checks or unchecks, staying pressed while checked: a CheckBox with a button's look.
    /// Checking a button of a group (a <see cref="GroupIndex"/> of 0 or more) unchecks the buttons of the same
    /// group beside it.
    /// </summary>
    public class CheckButton : CheckBox, BaseControl
    {
        public CheckButton()
        {
            Appearance = Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            ImageOptions = new SimpleButtonImageOptions(this);
        }

        public SimpleButtonImageOptions ImageOptions { get; }

        /// <summary>The group of buttons that the button is one of; -1 for none.</summary>
        public int GroupIndex { get; set; } = -1;

        protected override void OnCheckedChanged(EventArgs e)
        {
            base.OnCheckedChanged(e);
            if (Checked && GroupIndex >= 0 && Parent != null)
            {
                foreach (CheckButton other in Parent.Controls.OfType<CheckButton>().Where(b => b != this && b.GroupIndex == GroupIndex))
                {
                    other.Checked = false;
                }
            }
        }
    }

    /// <summary>A captioned group of controls.</summary>
    public class GroupControl : GroupBox
    {
    }

    /// <summary>A file dialog: a path box with OK and Cancel (the suite's dialog browses the folders).</summary>
    public abstract class XtraFileDialogBase : System.ComponentModel.Component
    {
        public string Filter { get; set; }
        public string InitialDirectory { get; set; }
        public string Title { get; set; }
        public string FileName { get; set; }

        /// <summary>Asks for the path; OK keeps it in <see cref="FileName"/>.</summary>
        public DialogResult ShowDialog()
        {
            using (var form = new XtraForm { Text = Title, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(420, 80), MinimizeBox = false, MaximizeBox = false })
            {
                var path = new TextEdit { Name = nameof(FileName), Location = new Point(10, 10), Width = 400, Text = FileName ?? InitialDirectory ?? "" };
                var ok = new SimpleButton { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 45) };
                var cancel = new SimpleButton { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 45) };
                form.Controls.AddRange(new Control[] { path, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                DialogResult result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    FileName = path.Text;
                }
                return result;
            }
        }
    }

    /// <summary>A dialog that asks for a file to open.</summary>
    public class XtraOpenFileDialog : XtraFileDialogBase
    {
    }

    /// <summary>A dialog that asks for a file to save to.</summary>
    public class XtraSaveFileDialog : XtraFileDialogBase
    {
    }

    /// <summary>An editor with a value and the text that it shows; implemented by the editor controls.</summary>
    public interface BaseEdit
    {
        object EditValue { get; set; }

        string Text { get; set; }
    }

    /// <summary>
    /// A combo box editor: a ComboBox whose value is its text. EditValueChanging is raised before the value
    /// changes, whether the user picks an item or code sets SelectedIndex, Text or EditValue; when a handler
    /// cancels, the previous selection and text stay and SelectedIndexChanged is not raised for the change.
    /// Text typed into the box is taken as it is typed, without asking.
    /// </summary>
    public class ComboBoxEdit : ComboBox, BaseEdit
    {
        /// <summary>The selection and the text as of the last change that was let through.</summary>
        private int committedIndex = -1;
        private string committedText = "";

        /// <summary>Whether the selection change under way was already let through by EditValueChanging.</summary>
        private bool approved;

        /// <summary>Whether a cancelled change is being undone.</summary>
        private bool restoring;

        public ComboBoxEdit() { Properties = new RepositoryItemComboBox(this); }

        public RepositoryItemComboBox Properties { get; }

        /// <summary>The editor's value: its text.</summary>
        public object EditValue
        {
            get => Text;
            set => Text = Convert.ToString(value);
        }

        /// <summary>Raised before the value changes, with the old and the new text; a handler that sets Cancel keeps the old value.</summary>
        public event ChangingEventHandler EditValueChanging;

        /// <summary>
        /// The selected item's index; setting another one asks EditValueChanging first, from the value of the last
        /// change (which clearing the items does not change, as the suite's value outlives its items).
        /// </summary>
        public override int SelectedIndex
        {
            get => base.SelectedIndex;
            set
            {
                if (!restoring && value != base.SelectedIndex && value >= -1 && value < Items.Count)
                {
                    if (!ConfirmChange(committedText, value < 0 ? "" : GetItemText(Items[value])))
                    {
                        return;
                    }
                    approved = true;
                }
                try
                {
                    base.SelectedIndex = value;
                }
                finally
                {
                    approved = false;
                }
            }
        }

        /// <summary>
        /// The text; setting a text that selects an item changes the selection (asking EditValueChanging through
        /// <see cref="SelectedIndex"/>), and setting any other text where the box takes typing asks it first.
        /// </summary>
        public override string Text
        {
            get => base.Text;
            set
            {
                if (EditValueChanging != null && !restoring && DropDownStyle != ComboBoxStyle.DropDownList && !SelectsItem(value) && !ConfirmChange(Text, value ?? ""))
                {
                    return;
                }
                base.Text = value;
            }
        }

        /// <summary>Closes the drop-down list if it is open.</summary>
        public void ClosePopup()
        {
            if (DroppedDown)
            {
                DroppedDown = false;
            }
        }

        /// <summary>
        /// A selection that the user made (or that code made and EditValueChanging let through): asks
        /// EditValueChanging, with the old value shown, unless it was asked already, and undoes the change, raising
        /// nothing, when it cancels.
        /// </summary>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (restoring)
            {
                return;
            }
            bool asked = approved;
            approved = false;
            if (!asked && EditValueChanging != null)
            {
                // The user's pick has changed the box already: the old value is put back while the handlers are
                // asked, as the suite asks them before the value changes, and the pick is made again when they let it.
                int picked = base.SelectedIndex;
                string pickedText = Text;
                Restore();
                if (!ConfirmChange(committedText, pickedText))
                {
                    return;
                }
                restoring = true;
                try
                {
                    base.SelectedIndex = picked;
                }
                finally
                {
                    restoring = false;
                }
            }
            Commit();
            base.OnSelectedIndexChanged(e);
        }

        /// <summary>Keeps the typed text as the value to go back to, unless the text changed because an item is being selected.</summary>
        protected override void OnTextChanged(EventArgs e)
        {
            if (!restoring && !IsSelecting())
            {
                Commit();
            }
            base.OnTextChanged(e);
        }

        /// <summary>Whether setting the text to <paramref name="value"/> changes the selected item rather than the text alone.</summary>
        private bool SelectsItem(string value) =>
            value == null ? SelectedIndex != -1 : (SelectedIndex < 0 || GetItemText(SelectedItem) != value) && FindStringExact(value) != -1;

        /// <summary>Whether the text shows a selection that has not reached OnSelectedIndexChanged yet: an item's text, or none where an item was selected.</summary>
        private bool IsSelecting()
        {
            int index = SelectedIndex;
            return index >= 0 ? index < Items.Count && Text == GetItemText(Items[index]) : Text.Length == 0 && committedIndex >= 0;
        }

        /// <summary>Whether the change from <paramref name="oldValue"/> to <paramref name="newValue"/> may go ahead: no handler, no change, or not cancelled.</summary>
        private bool ConfirmChange(string oldValue, string newValue)
        {
            ChangingEventHandler handler = EditValueChanging;
            if (handler == null || string.Equals(oldValue ?? "", newValue ?? "", StringComparison.Ordinal))
            {
                return true;
            }
            var e = new ChangingEventArgs(oldValue, newValue);
            handler(this, e);
            return !e.Cancel;
        }

        private void Commit()
        {
            committedIndex = SelectedIndex;
            committedText = Text;
        }

        /// <summary>Selects the item and shows the text of the last change that was let through.</summary>
        private void Restore()
        {
            int index = committedIndex >= 0 && committedIndex < Items.Count && GetItemText(Items[committedIndex]) == committedText
                ? committedIndex
                : FindStringExact(committedText);
            restoring = true;
            try
            {
                base.SelectedIndex = index;
                if (DropDownStyle != ComboBoxStyle.DropDownList && base.Text != committedText)
                {
                    base.Text = committedText;
                }
            }
            finally
            {
                restoring = false;
            }
        }
    }

    /// <summary>
    /// A list of items with check boxes, on a WinForms CheckedListBox: its Items (AddRange takes the texts),
    /// CheckOnClick (whether one click checks an item) and CheckedItems are the list box's own.
    /// </summary>
    public class CheckedListBoxControl : CheckedListBox, BaseControl
    {
    }

    /// <summary>A check box editor.</summary>
    public class CheckEdit : CheckBox, BaseEdit, BaseControl
    {
        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get => Checked;
            set => Checked = Convert.ToBoolean(value);
        }
    }

    /// <summary>
    /// An item of a list that is about to be painted, with the appearance that it is painted with. A handler
    /// that paints the item itself sets <see cref="Handled"/>; otherwise the list paints the item's text in the
    /// appearance, which the handler may have changed.
    /// </summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, AppearanceObject appearance, Rectangle bounds, object item, DrawItemState state)
        {
            Graphics = graphics;
            Appearance = appearance;
            Bounds = bounds;
            Item = item;
            State = state;
        }

        public Graphics Graphics { get; }
        public AppearanceObject Appearance { get; }

        /// <summary>The item's rectangle in <see cref="Graphics"/>.</summary>
        public Rectangle Bounds { get; }

        /// <summary>The item of the list, as it was added.</summary>
        public object Item { get; }

        /// <summary>Whether the item is selected (the one under the mouse in an open list), focused, and the like.</summary>
        public DrawItemState State { get; }

        /// <summary>Whether the handler painted the item, so that the list paints nothing of its own.</summary>
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>The sound that a message or input box makes as it shows.</summary>
    public enum MessageBeepSound
    {
        None,
        Beep,
        Information,
        Warning,
        Error
    }

    /// <summary>What an input box asks: its owner, prompt, caption, default answer and editor.</summary>
    public class XtraInputBoxArgs
    {
        public XtraInputBoxArgs(IWin32Window owner, string prompt, string caption, object defaultResponse)
        {
            Owner = owner;
            Prompt = prompt;
            Caption = caption;
            DefaultResponse = defaultResponse;
        }

        /// <summary>
        /// An input box with its buttons, their captions, the default button, HTML text and sound: the stand-in's
        /// box always has OK and Cancel (OK the default), shows plain text and makes no sound, so these are not used.
        /// </summary>
        public XtraInputBoxArgs(IWin32Window owner, string prompt, string caption, object defaultResponse, DialogResult[] buttons, string[] buttonCaptions, int defaultButtonIndex, DefaultBoolean allowHtmlText, MessageBeepSound beepSound)
            : this(owner, prompt, caption, defaultResponse)
        {
        }

        /// <summary>The window that the box is shown over.</summary>
        public IWin32Window Owner { get; set; }

        /// <summary>The text above the editor.</summary>
        public string Prompt { get; set; }

        /// <summary>The box's title.</summary>
        public string Caption { get; set; }

        /// <summary>The value that the editor starts with.</summary>
        public object DefaultResponse { get; set; }

        /// <summary>The editor that takes the answer; a text box when none is given.</summary>
        public BaseEdit Editor { get; set; }

        /// <summary>Raised with the box's form before it is shown.</summary>
        public event EventHandler<XtraMessageShowingArgs> Showing;

        internal void OnShowing(Form form) => Showing?.Invoke(this, new XtraMessageShowingArgs(form));
    }

    /// <summary>The form of a message or input box that is about to show.</summary>
    public class XtraMessageShowingArgs : EventArgs
    {
        public XtraMessageShowingArgs(Form form) { Form = form; }

        public Form Form { get; }
    }

    /// <summary>The form of an input box.</summary>
    public class XtraInputBoxForm : XtraForm
    {
    }

    /// <summary>A dialog that asks for one value.</summary>
    public static class XtraInputBox
    {
        /// <summary>Shows the box; the editor's value on OK, null on Cancel.</summary>
        public static object Show(XtraInputBoxArgs args)
        {
            BaseEdit editor = args.Editor ?? new TextBoxEdit();
            editor.EditValue = args.DefaultResponse;
            var control = (Control)editor;
            using (var form = new XtraInputBoxForm { Text = args.Caption, FormBorderStyle = FormBorderStyle.FixedDialog, ClientSize = new Size(320, 110), MinimizeBox = false, MaximizeBox = false })
            {
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(150, 75) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, 75) };
                control.Location = new Point(10, 40);
                control.Width = 300;
                form.Controls.AddRange(new[] { new Label { Text = args.Prompt, Location = new Point(10, 10), AutoSize = true }, control, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                args.OnShowing(form);
                object result = form.ShowDialog(args.Owner) == DialogResult.OK ? editor.EditValue : null;
                form.Controls.Remove(control);
                return result;
            }
        }

        private class TextBoxEdit : TextBox, BaseEdit
        {
            public object EditValue
            {
                get => Text;
                set => Text = Convert.ToString(value);
            }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Mask;

    /// <summary>
    /// The settings of an editor, shared by an editor control or a grid's cells: whether the value can be
    /// changed, and the handlers that turn a value into the editor's text and the typed text into a value.
    /// </summary>
    public abstract class RepositoryItem : System.ComponentModel.ISupportInitialize
    {
        public bool ReadOnly { get; set; }

        /// <summary>A designer's batch of settings; the stand-in applies each setting at once.</summary>
        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        /// <summary>Asks for the value that the editor shows for a value.</summary>
        public event ConvertEditValueEventHandler FormatEditValue;

        /// <summary>Asks for the value that the editor's typed text stands for.</summary>
        public event ConvertEditValueEventHandler ParseEditValue;

        /// <summary>The value that the editor shows for <paramref name="value"/>: FormatEditValue's when handled.</summary>
        internal object Format(object value)
        {
            var e = new ConvertEditValueEventArgs(value);
            FormatEditValue?.Invoke(this, e);
            return e.Handled ? e.Value : value;
        }

        /// <summary>Whether ParseEditValue handled <paramref name="text"/>, giving its value.</summary>
        internal bool TryParse(object text, out object value)
        {
            var e = new ConvertEditValueEventArgs(text);
            ParseEditValue?.Invoke(this, e);
            value = e.Value;
            return e.Handled;
        }
    }

    /// <summary>The settings of a text editor.</summary>
    public class RepositoryItemTextEdit : RepositoryItem
    {
    }

    /// <summary>The settings of a number editor with spin buttons: whether it takes fractions.</summary>
    public class RepositoryItemSpinEdit : RepositoryItemTextEdit
    {
        public bool IsFloatValue { get; set; } = true;
    }

    /// <summary>The settings of a text editor with buttons beside its text (in the stand-in's cells, a text editor's).</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
    }

    /// <summary>The settings of a look-up editor that drops a grid down (in the stand-in's cells, a text editor's).</summary>
    public class RepositoryItemGridLookUpEdit : RepositoryItemButtonEdit
    {
    }

    /// <summary>The settings of a text editor whose text runs over several lines (the suite drops a memo down).</summary>
    public class RepositoryItemMemoExEdit : RepositoryItemTextEdit
    {
    }

    /// <summary>
    /// The settings of a combo box editor: its items, its mask, the appearances that its items are painted with,
    /// and DrawItem, which paints the items of its list once a handler is attached.
    /// </summary>
    public class RepositoryItemComboBox : RepositoryItem
    {
        private readonly ComboBox comboBox;
        private ListBoxDrawItemEventHandler drawItem;

        /// <summary>Settings of a grid's or a bar's combo cells, kept on a combo box of their own.</summary>
        public RepositoryItemComboBox() : this(new ComboBox())
        {
        }

        internal RepositoryItemComboBox(ComboBox comboBox)
        {
            this.comboBox = comboBox;
            Items = new ComboBoxItemCollection(comboBox);
            Appearance = new AppearanceObject(() => comboBox.Font);
            AppearanceFocused = new AppearanceObject(() => Appearance.Font);
            comboBox.DrawItem += OnDrawItem;
        }

        public ComboBoxItemCollection Items { get; }
        public MaskProperties Mask { get; } = new MaskProperties();

        /// <summary>The editor's buttons; the combo box shows its own drop-down button whatever the list holds.</summary>
        public List<EditorButton> Buttons { get; } = new List<EditorButton>();

        /// <summary>The appearance of the editor's items; its font is the combo box's until one is set.</summary>
        public AppearanceObject Appearance { get; }

        /// <summary>The appearance of the selected item; its font is used where <c>Options.UseFont</c> is set.</summary>
        public AppearanceObject AppearanceFocused { get; }

        /// <summary>
        /// Raised for each item of the list as it is painted; attaching a handler makes the combo box draw its
        /// items (DrawMode.OwnerDrawFixed), and removing the last one gives the drawing back to the combo box.
        /// </summary>
        public event ListBoxDrawItemEventHandler DrawItem
        {
            add
            {
                drawItem += value;
                comboBox.DrawMode = DrawMode.OwnerDrawFixed;
            }
            remove
            {
                drawItem -= value;
                if (drawItem == null)
                {
                    comboBox.DrawMode = DrawMode.Normal;
                }
            }
        }

        /// <summary>Whether the text can be typed, or only chosen from the list.</summary>
        public TextEditStyles TextEditStyle
        {
            get => comboBox.DropDownStyle == ComboBoxStyle.DropDown ? TextEditStyles.Standard : TextEditStyles.DisableTextEditor;
            set => comboBox.DropDownStyle = value == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// Paints an item of the owner-drawn combo box: DrawItem's handler first, in the item's appearance (the
        /// focused font for the selected item where it is used); unless the handler handled it, the item's text
        /// on its background in that appearance.
        /// </summary>
        private void OnDrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= comboBox.Items.Count)
            {
                e.DrawBackground();
                return;
            }
            object item = comboBox.Items[e.Index];
            bool selected = (e.State & DrawItemState.Selected) != 0;
            var appearance = new AppearanceObject(() => Appearance.Font)
            {
                BackColor = e.BackColor,
                ForeColor = e.ForeColor,
                Font = selected && AppearanceFocused.Options.UseFont ? AppearanceFocused.Font : Appearance.Font
            };
            var args = new ListBoxDrawItemEventArgs(e.Graphics, appearance, e.Bounds, item, e.State);
            drawItem?.Invoke(comboBox, args);
            if (args.Handled)
            {
                return;
            }
            using (var back = new SolidBrush(appearance.BackColor))
            {
                e.Graphics.FillRectangle(back, e.Bounds);
            }
            TextRenderer.DrawText(e.Graphics, comboBox.GetItemText(item), appearance.Font, e.Bounds, appearance.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.EndEllipsis);
            e.DrawFocusRectangle();
        }
    }

    /// <summary>The settings of a check box editor.</summary>
    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private readonly CheckBox checkBox;

        /// <summary>Settings of a grid's check cells, kept on a check box of their own.</summary>
        public RepositoryItemCheckEdit() : this(new CheckBox())
        {
        }

        internal RepositoryItemCheckEdit(CheckBox checkBox) { this.checkBox = checkBox; }

        /// <summary>The text beside the check box.</summary>
        public string Caption
        {
            get => checkBox.Text;
            set => checkBox.Text = value;
        }

        /// <summary>Whether the editor sizes itself to its text.</summary>
        public bool AutoWidth
        {
            get => checkBox.AutoSize;
            set => checkBox.AutoSize = value;
        }

        /// <summary>Whether the editor takes the focus when tabbed to.</summary>
        public bool AllowFocused
        {
            get => checkBox.TabStop;
            set => checkBox.TabStop = value;
        }
    }

    /// <summary>
    /// The settings of a look-up editor, used for a look-up editor, a grid's cells and a bar's edit item: the rows of its data
    /// source, the member that each row shows and the member that it gives as the value. The suite's list
    /// shows the <see cref="Columns"/>; the stand-in's list shows the display member.
    /// </summary>
    public class RepositoryItemLookUpEdit : RepositoryItem
    {
        private object dataSource;
        private string displayMember;
        private string valueMember;

        /// <summary>The rows: a list source or any enumerable, such as an enum's values or a list.</summary>
        public object DataSource
        {
            get => dataSource;
            set
            {
                dataSource = value;
                RowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The member of a row that the list shows; the row itself when none is named or the row lacks it.</summary>
        public string DisplayMember
        {
            get => displayMember;
            set
            {
                displayMember = value;
                RowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The member of a row that is the editor's value; the row itself when none is named or the row lacks it.</summary>
        public string ValueMember
        {
            get => valueMember;
            set
            {
                valueMember = value;
                RowsChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public int DropDownRows { get; set; } = 7;
        public bool ShowHeader { get; set; } = true;
        public TextEditStyles TextEditStyle { get; set; }
        public LookUpColumnInfoCollection Columns { get; } = new LookUpColumnInfoCollection();

        /// <summary>Raised when the rows or the members change, so that a look-up editor fills its list again.</summary>
        internal event EventHandler RowsChanged;

        /// <summary>
        /// Each row of the data source as its value member and its display member; a member that a row lacks
        /// gives the row itself.
        /// </summary>
        internal IEnumerable<KeyValuePair<object, object>> GetRows() =>
            ((DataSource as IListSource)?.GetList() ?? DataSource as IEnumerable ?? Enumerable.Empty<object>()).Cast<object>()
                .Select(r => new KeyValuePair<object, object>(ReadMember(r, ValueMember), ReadMember(r, DisplayMember)));

        /// <summary>The display member of the row whose value member is <paramref name="value"/>; the value itself when no row has it.</summary>
        internal object GetDisplayValue(object value)
        {
            foreach (KeyValuePair<object, object> row in GetRows())
            {
                if (Equals(row.Key, value))
                {
                    return row.Value;
                }
            }
            return value;
        }

        private static object ReadMember(object row, string name)
        {
            PropertyDescriptor member = TypeDescriptor.GetProperties(row).Find(name ?? "", false);
            return member == null ? row : member.GetValue(row);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>A value that an editor turns into its text, or a typed text that it turns into its value.</summary>
    public class ConvertEditValueEventArgs : EventArgs
    {
        public ConvertEditValueEventArgs(object value) { Value = value; }

        public object Value { get; set; }

        /// <summary>Whether the handler gave <see cref="Value"/>; otherwise the editor converts it itself.</summary>
        public bool Handled { get; set; }
    }

    public delegate void ConvertEditValueEventHandler(object sender, ConvertEditValueEventArgs e);

    /// <summary>An editor's value that is about to change; setting Cancel keeps the old value.</summary>
    public class ChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        /// <summary>The value that the editor has.</summary>
        public object OldValue { get; }

        /// <summary>The value that the editor is about to take.</summary>
        public object NewValue { get; }
    }

    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    /// <summary>A column of a look-up editor's list: the member of a row that it shows.</summary>
    public class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName) { FieldName = fieldName; }

        public string FieldName { get; set; }
    }

    /// <summary>The columns of a look-up editor's list.</summary>
    public class LookUpColumnInfoCollection : Collection<LookUpColumnInfo>
    {
    }

    /// <summary>What a button of a button editor shows and does.</summary>
    public enum ButtonPredefines
    {
        Glyph,
        Close,
        Right,
        Left,
        Up,
        Down,
        OK,
        Plus,
        Minus,
        Redo,
        Undo,
        Delete,
        Ellipsis,
        Combo,
        SpinUp,
        SpinDown,
        SpinRight,
        SpinLeft,
        DropDown,
        Search,
        Clear,
        Separator
    }

    /// <summary>A button of a button editor.</summary>
    public class EditorButton
    {
        public EditorButton()
        {
        }

        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; } = ButtonPredefines.Ellipsis;

        /// <summary>Whether the button is shown beside its editor.</summary>
        public bool Visible { get; set; } = true;
    }

    /// <summary>Whether an editor's text can be typed.</summary>
    public enum TextEditStyles
    {
        Standard,
        DisableTextEditor,
        HideTextEditor
    }

    /// <summary>The items of a combo box editor.</summary>
    public class ComboBoxItemCollection
    {
        private readonly ComboBox comboBox;

        internal ComboBoxItemCollection(ComboBox comboBox) { this.comboBox = comboBox; }

        public int Count => comboBox.Items.Count;

        /// <summary>Adds an item after the others; its index.</summary>
        public int Add(object item) => comboBox.Items.Add(item);

        public void AddRange(System.Collections.ICollection items) => comboBox.Items.AddRange(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Cast<object>(items)));

        public void Clear() => comboBox.Items.Clear();

        /// <summary>The items' texts, as the combo box shows them.</summary>
        internal string[] Texts() => comboBox.Items.Cast<object>().Select(comboBox.GetItemText).ToArray();
    }
}

namespace DevExpress.XtraEditors.Mask
{
    /// <summary>The kind of input mask an editor applies.</summary>
    public enum MaskType
    {
        None,
        DateTime,
        DateTimeAdvancingCaret,
        Numeric,
        RegEx,
        Regular,
        Simple,
        Custom
    }

    /// <summary>The input mask of an editor.</summary>
    public class MaskProperties
    {
        public MaskType MaskType { get; set; }
    }
}
