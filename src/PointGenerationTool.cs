using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex.UI
{
    /// <summary>
    /// Asks for the name that the first marker placed gets (the next ones are counted on from it) and, when the
    /// command has a reference name, the value that every placed marker gets.
    /// </summary>
    internal class PointGenerationTool : XtraForm
    {
        private LabelControl nameLabel;
        private TextEdit nameEdit;
        private LabelControl valueLabel;
        private TextEdit valueEdit;
        private SimpleButton okButton;
        private SimpleButton cancelButton;
        private readonly bool asksValue;

        /// <summary>
        /// The dialog of the command <paramref name="commandType"/> that places the family <paramref name="familyName"/>,
        /// starting at the name <paramref name="instanceName"/>; the value is asked for under
        /// <paramref name="referenceName"/>, and not at all when that is empty.
        /// </summary>
        public PointGenerationTool(string instanceName, string familyName, string referenceName, Type commandType)
        {
            InitializeComponent();
            Name = commandType.Name;
            Text = familyName;
            nameEdit.Text = instanceName;
            valueLabel.Text = referenceName;
            asksValue = !string.IsNullOrEmpty(referenceName);
            valueLabel.Visible = valueEdit.Visible = asksValue;
        }

        /// <summary>The name that the first placed marker gets.</summary>
        public string GetInstanceName() => nameEdit.Text;

        /// <summary>The value that the placed markers get; empty when it is not asked for.</summary>
        public string GetParameterValue() => asksValue ? valueEdit.Text : "";

        private void InitializeComponent()
        {
            nameLabel = new LabelControl { Location = new Point(12, 15), Size = new Size(100, 14), Text = "Name", Name = "nameLabel" };
            nameEdit = new TextEdit { Location = new Point(120, 12), Size = new Size(200, 20), Name = "nameEdit", TabIndex = 0 };
            valueLabel = new LabelControl { AutoSize = false, AutoEllipsis = true, Location = new Point(12, 41), Size = new Size(100, 14), Name = "valueLabel" };
            valueEdit = new TextEdit { Location = new Point(120, 38), Size = new Size(200, 20), Name = "valueEdit", TabIndex = 1 };
            okButton = new SimpleButton { Location = new Point(164, 72), Size = new Size(75, 23), Text = "OK", Name = "okButton", DialogResult = DialogResult.OK, TabIndex = 2 };
            cancelButton = new SimpleButton { Location = new Point(245, 72), Size = new Size(75, 23), Text = "Cancel", Name = "cancelButton", DialogResult = DialogResult.Cancel, TabIndex = 3 };
            SuspendLayout();
            AcceptButton = okButton;
            CancelButton = cancelButton;
            ClientSize = new Size(332, 107);
            Controls.AddRange(new Control[] { nameLabel, nameEdit, valueLabel, valueEdit, okButton, cancelButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }
    }
}
