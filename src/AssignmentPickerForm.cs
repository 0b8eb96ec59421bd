/*
 * Modal dialog for choosing a title sheet template and toggling view cropping. The static
 * ShowAssignmentDialog fills the combo with the document's templates, seeds the cropping check
 * from the current document settings and shows the form. On OK it writes the check state back to
 * those settings and returns the picked text; on any other result it returns an empty string.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;
using Point = System.Drawing.Point;

using Autodesk.Revit.DB;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace alleBex
{
    /// <summary>
    /// Dialog for picking a title sheet template
    /// </summary>
    internal sealed class AssignmentPickerForm : SelectionFilterFormBase
    {
        public const string CurrentlyAssignedText = "<Currently Assigned>";

        private System.ComponentModel.IContainer components;
        private LabelControl _UI_TEMPLATE_LABEL;
        private ComboBoxEdit _UI_TEMPLATE_COMBO;
        private CheckEdit _UI_CROPPING_CHECK;
        private ActionButton _UI_ACTION_BUTTON;
 
        #region ctor

        private AssignmentPickerForm()
        {
            InitializeComponent();
        }

        // cleanup any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        // required method for Designer support - do not modify the contents of this method with the code editor.
        private void InitializeComponent()
        {
            this._UI_TEMPLATE_LABEL = new LabelControl();
            this._UI_TEMPLATE_COMBO = new ComboBoxEdit();
            this._UI_CROPPING_CHECK = new CheckEdit();
            this._UI_ACTION_BUTTON = new ActionButton();
            ((System.ComponentModel.ISupportInitialize)(this._UI_TEMPLATE_COMBO.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._UI_CROPPING_CHECK.Properties)).BeginInit();
            this.SuspendLayout();
            // _UI_TEMPLATE_LABEL
            this._UI_TEMPLATE_LABEL.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._UI_TEMPLATE_LABEL.Location = new Point(12, 337);
            this._UI_TEMPLATE_LABEL.Name = "_UI_TEMPLATE_LABEL";
            this._UI_TEMPLATE_LABEL.Size = new Size(101, 14);
            this._UI_TEMPLATE_LABEL.TabIndex = 2;
            this._UI_TEMPLATE_LABEL.Text = "Title Sheet Template";
            // _UI_TEMPLATE_COMBO
            this._UI_TEMPLATE_COMBO.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this._UI_TEMPLATE_COMBO.Location = new Point(121, 334);
            this._UI_TEMPLATE_COMBO.Name = "_UI_TEMPLATE_COMBO";
            this._UI_TEMPLATE_COMBO.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this._UI_TEMPLATE_COMBO.Size = new Size(191, 20);
            this._UI_TEMPLATE_COMBO.TabIndex = 3;
            // _UI_CROPPING_CHECK
            this._UI_CROPPING_CHECK.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
            this._UI_CROPPING_CHECK.Location = new Point(12, 360);
            this._UI_CROPPING_CHECK.Name = "_UI_CROPPING_CHECK";
            this._UI_CROPPING_CHECK.Properties.AutoWidth = true;
            this._UI_CROPPING_CHECK.Properties.Caption = "Enable Revit (View Cropping)";
            this._UI_CROPPING_CHECK.Size = new Size(201, 19);
            this._UI_CROPPING_CHECK.TabIndex = 4;
            // _UI_ACTION_BUTTON
            this._UI_ACTION_BUTTON.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
            this._UI_ACTION_BUTTON.CancelCaption = ResourceStrings.GetString(3090);
            this._UI_ACTION_BUTTON.CancelVisible = true;
            this._UI_ACTION_BUTTON.HelpCaption = ResourceStrings.GetString(3101);
            this._UI_ACTION_BUTTON.HelpVisible = true;
            this._UI_ACTION_BUTTON.IsDialog = true;
            this._UI_ACTION_BUTTON.Location = new Point(4, 4);
            this._UI_ACTION_BUTTON.Margin = new Padding(4);
            this._UI_ACTION_BUTTON.Name = ResourceStrings.GetString(3114);
            this._UI_ACTION_BUTTON.OkCaption = ResourceStrings.GetString(3161);
            this._UI_ACTION_BUTTON.OkVisible = true;
            this._UI_ACTION_BUTTON.Size = new Size(319, 328);
            this._UI_ACTION_BUTTON.TabIndex = 5;
            // AssignmentPickerForm
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(327, 431);
            this.Controls.Add(this._UI_CROPPING_CHECK);
            this.Controls.Add(this._UI_TEMPLATE_COMBO);
            this.Controls.Add(this._UI_TEMPLATE_LABEL);
            this.Controls.Add(this._UI_ACTION_BUTTON);
            this.Name = "ePlotEditionForm";
            this.Padding = new Padding(4);
            this.Text = "ePlot Edition";
            ((System.ComponentModel.ISupportInitialize)(this._UI_TEMPLATE_COMBO.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._UI_CROPPING_CHECK.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion ctor

        #region operations

        /// <summary>
        /// Cancel and an empty selection both give "", so callers cannot tell them apart.
        /// currentTemplate is shown as the combo text even when it is not in the list.
        /// </summary>
        public static string ShowAssignmentDialog(Document document, Form parentForm, string dlgTitle, string currentTemplate, Stream dlgSizing, bool includeCurrentlyAssigned = true, bool allowCropping = true)
        {
            string[] templates = SheetWriter.GetTemplates(document);
            using (var dlg = new AssignmentPickerForm())
            {
                dlg.Text = dlgTitle;
                EditorEventBinder.Bind(dlg, dlgSizing, null, true);
                // This entry is added before AddRange, so when present it is always the first
                // item, ahead of every template.
                if (includeCurrentlyAssigned)
                    dlg._UI_TEMPLATE_COMBO.Properties.Items.Add(ResourceStrings.GetString(32032));
                dlg._UI_TEMPLATE_COMBO.Properties.Items.AddRange(templates);
                dlg._UI_TEMPLATE_COMBO.Text = currentTemplate;
                dlg._UI_CROPPING_CHECK.Checked = ActiveDocumentProvider.GetCurrent().Settings.ViewCropping;
                dlg._UI_CROPPING_CHECK.Enabled = allowCropping;

                if (DialogResult.OK == dlg.ShowDialog(parentForm))
                {
                    ActiveDocumentProvider.GetCurrent().Settings.ViewCropping = dlg.SelectedCropping;
                    // EditValue is null or not a string when nothing was picked, so the cast
                    // yields null and "" is returned.
                    return dlg.SelectedTemplate ?? "";
                }
            }
            return "";
        }

        #endregion

        #region methods

        // get the selected template
        private string SelectedTemplate => _UI_TEMPLATE_COMBO.EditValue as string;

        // get the selected cropping option
        private bool SelectedCropping => _UI_CROPPING_CHECK.Checked;

        #endregion methods
    }
}
