/*
 * Copies the dialog's control values into a hanger configuration profile, overwriting its fields.
 * Numeric settings are read through ControlValueReader and, when the reader returns null, fall
 * back to a value from IntConstants. Selection values from lookups and radio groups are cast
 * straight to their enum types, and check boxes are copied as booleans. Strut settings are
 * collected into four separate StrutTierData objects. A virtual, empty ApplyExtraSettings lets
 * derived forms write profile properties that these shared controls do not cover.
 */
using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;
using System.Linq;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        /// <summary>
        /// Copies the supported control values from the dialog into the specified configuration profile.
        /// </summary>
        /// <param name="p">The profile instance currently associated with the panel being applied.</param>
        private protected void ApplyFormValuesToProfile(HangerFamiliesConfigurationProfileBase p)
        {
            p.Name = this.FamilyComboBox.Text;
            // There is no fallback here, so the radio group must yield a non-null value; casting
            // null to an enum throws when it is unboxed.
            p.ContentSelection = (HangerContentSelection)ControlValueReader.Read(this.ContentSelectionRadioGroup);
            // The ?? is applied to the boxed result before the cast, so a null read becomes the
            // IntConstants value instead of failing the cast. Every numeric field below uses the
            // same pattern, each with its own constant.
            p.Diameter = (double)(ControlValueReader.Read(this.DiameterTextBox) ?? IntConstants.GetDouble(28336));
            p.Clearance = (double)(ControlValueReader.Read(this.ClearanceTextBox) ?? IntConstants.GetDouble(28344));
            p.Spacing = (double)(ControlValueReader.Read(this.SpacingComboBox) ?? IntConstants.GetDouble(28352));
            p.Enabled = this.EnableCheckEdit.Checked;
            object materialValue = ControlValueReader.Read(this.MaterialLookUp);
            // With no material selected, the profile receives an empty string instead of null.
            string materialId = materialValue == null ? string.Empty : materialValue.ToString();
            p.Material = materialId;
            p.Option = this.OptionCheckBox.Checked;
            // Like the other lookup-backed enums, this cast has no fallback and relies on the
            // lookup holding a value.
            p.Attachment = (TrapezeHangerAttachment)ControlValueReader.Read(this.AttachmentLookUp);
            // Each tier gets a newly built StrutTierData, so the profile never keeps a tier object
            // from a previous apply. The four blocks differ only in which set of three controls
            // they read.
            StrutTierData firstStrutTier = new StrutTierData();
            firstStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Read(this.ContentToBearerLookUp);
            firstStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Read(this.StrutSizeLookUp);
            // The first tier reads its strut type from orientationRadio, while tiers two to four
            // use their own StrutType radio groups.
            firstStrutTier.StrutType = (StrutType)ControlValueReader.Read(this.orientationRadio);
            p.StrutTier = firstStrutTier;
            StrutTierData secondStrutTier = new StrutTierData();
            secondStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Read(this.SecondContentToBearerLookUp);
            secondStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Read(this.SecondStrutSizeLookUp);
            secondStrutTier.StrutType = (StrutType)ControlValueReader.Read(this.SecondStrutTypeRadioGroup);
            p.SecondStrutTier = secondStrutTier;
            StrutTierData thirdStrutTier = new StrutTierData();
            thirdStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Read(this.ThirdContentToBearerLookUp);
            thirdStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Read(this.ThirdStrutSizeLookUp);
            thirdStrutTier.StrutType = (StrutType)ControlValueReader.Read(this.ThirdStrutTypeRadioGroup);
            p.ThirdStrutTier = thirdStrutTier;
            StrutTierData fourthStrutTier = new StrutTierData();
            fourthStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Read(this.FourthContentToBearerLookUp);
            fourthStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Read(this.FourthStrutSizeLookUp);
            fourthStrutTier.StrutType = (StrutType)ControlValueReader.Read(this.FourthStrutTypeRadioGroup);
            p.FourthStrutTier = fourthStrutTier;
            // Maximum spacing and bracing spacing are separate inputs from Spacing above, each
            // with its own fallback constant.
            p.MaxSpacing = (double)(ControlValueReader.Read(this.MaxSpacingTextBox) ?? IntConstants.GetDouble(28360));
            p.BracingSpacing = (double)(ControlValueReader.Read(this.BracingSpacingTextBox) ?? IntConstants.GetDouble(28368));
            p.Centered = this.CenteredCheckBox.Checked;
            // Finds the CheckEdit controls inside the rod-center group, keeps the checked ones,
            // and takes the Tag of the first. That Tag is cast to RodCenterOption. If no box is
            // checked, First throws, so one box must be checked before this runs.
            p.RodCenterOption = (RodCenterOption)CheckEditCollectionFinder.Find(this.RodCenterOptionsGroup, IntConstants.GetInt(28376) != 0).OfType<CheckEdit>().Where((CheckEdit x) => x.Checked).Select((CheckEdit x) => x.Tag).First();
            p.Offset = (double)(ControlValueReader.Read(this.OffsetTextBox) ?? IntConstants.GetDouble(28380));
            p.HardwareSize = (HardwareSize)ControlValueReader.Read(this.HardwareSizeLookUp);
            p.AutoSpacing = this.AutoSpacingCheckBox.Checked;
            p.ShowWarnings = this.WarningsCheckBox.Checked;
            p.CollisionAdjustment = (CollisionAdjustments)ControlValueReader.Read(this.CollisionAdjustmentLookUp);
            // Thickness comes from a combo box, like Spacing, but follows the same
            // null-to-constant rule as the text boxes.
            p.Thickness = (double)(ControlValueReader.Read(this.ThicknessComboBox) ?? IntConstants.GetDouble(28388));
            p.Extension = (double)(ControlValueReader.Read(this.ExtensionTextBox) ?? IntConstants.GetDouble(28396));
            p.Width = (double)(ControlValueReader.Read(this.WidthTextBox) ?? IntConstants.GetDouble(28404));
            p.Length = (double)(ControlValueReader.Read(this.LengthTextBox) ?? IntConstants.GetDouble(28412));
            // Maximum and minimum length are copied independently, and nothing here checks how
            // they compare to each other.
            p.MaximumLength = (double)(ControlValueReader.Read(this.MaximumLengthTextBox) ?? IntConstants.GetDouble(28420));
            p.MinimumLength = (double)(ControlValueReader.Read(this.MinimumLengthTextBox) ?? IntConstants.GetDouble(28428));
            // The final boolean options are copied directly from their check boxes and do not
            // depend on any other field.
            p.Sway = this.SwayCheckBox.Checked;
            p.Hardware = this.HardwareCheckBox.Checked;
        }

        /// <summary>
        /// Allows derived forms to persist profile properties that are not part of the shared control surface.
        /// </summary>
        /// <param name="configProfile">The profile instance currently associated with the panel being applied.</param>
        private protected virtual void ApplyExtraSettings(HangerFamiliesConfigurationProfileBase configProfile)
        {
        }
    }
}
