/*
 * Collects a sleeve's family and type, its width and height increments and two options into a
 * ManualSleeveParameters. The family combo is filled from the family-to-types map, and each change
 * of family refills the type combo from the same map. The increment fields are plain text; they
 * are read as inches and turned into feet only when the ManualSleeveParameters property is read.
 * The caller therefore reads that property after the form closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Point = System.Drawing.Point;
using DevExpress.XtraEditors;

namespace alleBex.Core.Revit.Sleeves.Forms
{
    /// <summary>
    /// Asks for the sleeve that the picked runs get: its family and type, the width and height added to the runs'
    /// size (inches), whether the insulation counts, and whether the runs through one host may share a sleeve.
    /// </summary>
    internal class MainSleeveForm : XtraForm
    {
        /// <summary>
        /// Maps a family name to its type names; the type combo is refilled from it whenever the
        /// family changes.
        /// </summary>
        private readonly Dictionary<string, string[]> familyTypes;
        private readonly ComboBoxEdit familyCombo = new ComboBoxEdit();
        private readonly ComboBoxEdit typeCombo = new ComboBoxEdit();
        private readonly TextEdit widthEdit = new TextEdit { Text = "0" };
        private readonly TextEdit heightEdit = new TextEdit { Text = "0" };
        private readonly CheckEdit insulationCheck = new CheckEdit();
        private readonly CheckEdit groupingCheck = new CheckEdit { Text = "Let the runs through one host share a sleeve" };

        internal MainSleeveForm(Document document, SleevesConfigurationData settings, string title, Dictionary<string, string[]> familyTypes, List<string> insulationParameters)
        {
            this.familyTypes = familyTypes;
            Text = title;
            ClientSize = new Size(460, 260);
            StartPosition = FormStartPosition.CenterParent;
            insulationCheck.Text = "Add the insulation (" + string.Join(", ", insulationParameters) + ")";
            familyCombo.Properties.Items.AddRange(familyTypes.Keys.OrderBy(k => k).ToArray());
            familyCombo.SelectedIndexChanged += (sender, e) =>
            {
                typeCombo.Properties.Items.Clear();
                // A family not in the map gives an empty type list, and the selection falls to -1,
                // so no type from the previous family stays selected.
                typeCombo.Properties.Items.AddRange(familyTypes.TryGetValue(familyCombo.Text, out string[] types) ? types : new string[0]);
                typeCombo.SelectedIndex = typeCombo.Properties.Items.Count > 0 ? 0 : -1;
            };
            // Rows start at y = 10 and sit 30 px apart, and each label is 3 px lower so it lines
            // up with its editor. After the four rows y is 130, where the insulation check goes,
            // with the grouping check 28 px below it.
            int y = 10;
            foreach ((string label, Control control) in new (string, Control)[] { ("Family", familyCombo), ("Type", typeCombo), ("Width increment (in)", widthEdit), ("Height increment (in)", heightEdit) })
            {
                Controls.Add(new Label { Text = label, Location = new Point(10, y + 3), Size = new Size(140, 20) });
                control.Location = new Point(160, y);
                control.Size = new Size(200, 22);
                Controls.Add(control);
                y += 30;
            }
            insulationCheck.Location = new Point(10, y);
            insulationCheck.Size = new Size(440, 22);
            groupingCheck.Location = new Point(10, y + 28);
            groupingCheck.Size = new Size(440, 22);
            Controls.Add(insulationCheck);
            Controls.Add(groupingCheck);
            Controls.Add(new ActionButton { ButtonText = "OK", IsDialog = true, CancelVisible = true, CancelCaption = "Cancel" });
            // This runs after the handler is attached, so selecting the first family also fills
            // the type combo and selects that family's first type before the form shows. With no
            // families, both combos stay empty.
            familyCombo.SelectedIndex = familyCombo.Properties.Items.Count > 0 ? 0 : -1;
        }

        /// <summary>The sleeve as the form gives it; the increments in feet.</summary>
        internal ManualSleeveParameters ManualSleeveParameters
        {
            get
            {
                // Starting from the defaults keeps every value the form does not set at its
                // default.
                ManualSleeveParameters parameters = ManualSleeveParameters.GetDefaults();
                parameters.FamilyName = familyCombo.Text;
                parameters.FamilyType = typeCombo.Text;
                parameters.Description = familyCombo.Text + " - " + typeCombo.Text;
                // The text is read with the invariant culture, so "1.5" is one and a half, while
                // "1,5" or an empty field reads as 0. Dividing inches by 12 gives feet: a width of
                // 6 becomes 0.5.
                parameters.IncrementWidthValue = Inches(widthEdit.Text) / 12;
                parameters.IncrementHeightValue = Inches(heightEdit.Text) / 12;
                parameters.EvaluateInsulation = insulationCheck.Checked;
                parameters.AllowGrouping = groupingCheck.Checked;
                return parameters;
            }
        }

        /// <summary>The number that <paramref name="text"/> writes; 0 for an empty or unreadable field.</summary>
        private static double Inches(string text) => double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? value : 0;
    }
}
