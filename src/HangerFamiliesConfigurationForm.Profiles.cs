using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase, IConfigurable<HangerFamiliesConfigurationData>, IDocumentSource
    {
        /// <summary>The editor of the document's hanger family profiles.</summary>
        internal static HangerFamiliesConfigurationForm Create() => new HangerFamiliesConfigurationForm();

        /// <summary>The profiles as the editor holds them, with the open one's edits; setting them opens the first.</summary>
        HangerFamiliesConfigurationData IConfigurable<HangerFamiliesConfigurationData>.Configuration
        {
            get
            {
                if (IsEditable)
                {
                    SaveProfile();
                }
                var data = new HangerFamiliesConfigurationData { Profiles = profiles.ToList() };
                StoreColor(data);
                return data;
            }
            set
            {
                profiles = value.Profiles.ToList();
                RestoreColor(value);
                MaterialLookUp.Properties.DataSource = ElementQueries.GetFamilies(AddinContext.ActiveDocument)
                    .SelectMany(f => f.GetFamilySymbolIds().Select(id => AddinContext.ActiveDocument.GetElement(id).Name)).Prepend("").Distinct().ToList();
                SkipValidation = true;
                PopulateProfileCombo(profiles.FirstOrDefault()?.NominalSize() ?? "");
            }
        }

        string IDocumentSource.Title => LocalizedTitle;

        Stream IDocumentSource.Content => ProfileStream;

        string IDocumentSource.Path => ProfileDescription;

        /// <summary>Nothing is kept outside the document: the profiles are stored by <see cref="SaveToRevit"/>.</summary>
        public void Save()
        {
        }

        /// <summary>Whether <paramref name="profile"/> is the one in the picker.</summary>
        private bool IsSelectedProfile(HangerFamiliesConfigurationProfileBase profile) => profile.NominalSize() == FamilyComboBox.Text;

        /// <summary>Whether a numeric field of the open profile holds text that is no number; the user is told which.</summary>
        private bool HasValidationErrors()
        {
            TextEdit wrong = new[] { DiameterTextBox, ClearanceTextBox, MaxSpacingTextBox, BracingSpacingTextBox, OffsetTextBox, ExtensionTextBox, WidthTextBox, LengthTextBox, MaximumLengthTextBox, MinimumLengthTextBox }
                .FirstOrDefault(t => !IsNumberOrEmpty(t.Text));
            string text = wrong?.Text ?? new[] { SpacingComboBox.Text, ThicknessComboBox.Text }.FirstOrDefault(t => !IsNumberOrEmpty(t));
            if (text == null)
            {
                return false;
            }
            MessageBoxPresenter.ShowWarning("\"" + text + "\" is no number: write a number, or leave the field empty.", Text);
            return true;
        }

        private static bool IsNumberOrEmpty(string text) => string.IsNullOrWhiteSpace(text) || double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

        /// <summary>Whether the open profile's edits may be kept: they hold no errors.</summary>
        private bool ConfirmPendingChanges() => !HasValidationErrors();

        private void ShowMessageDialog(object sender, XtraMessageShowingArgs e) => DelegateCache.Instance.ShowMessageDialog(sender, e);

        internal sealed partial class DelegateCache
        {
            internal static readonly DelegateCache Instance = new DelegateCache();
        }
    }
}
