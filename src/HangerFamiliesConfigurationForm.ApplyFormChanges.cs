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
            // Casting the control value to an enum needs a selection to be present, because a null
            // value cannot be cast to a value type. The same holds for every lookup and radio
            // group cast below.
            p.ContentSelection = (HangerContentSelection)ControlValueReader.Invoke(this.ContentSelectionRadioGroup);
            // An empty numeric control falls back to a stored default rather than to zero. The
            // result is then cast to double, so each control must yield a double when it has a
            // value. The other numeric fields follow this same pattern.
            p.Diameter = (double)(ControlValueReader.Invoke(this.DiameterTextBox) ?? IntConstants.GetDouble(28336));
            p.Clearance = (double)(ControlValueReader.Invoke(this.ClearanceTextBox) ?? IntConstants.GetDouble(28344));
            p.Spacing = (double)(ControlValueReader.Invoke(this.SpacingComboBox) ?? IntConstants.GetDouble(28352));
            p.Enabled = this.EnableCheckEdit.Checked;
            object materialValue = ControlValueReader.Invoke(this.MaterialLookUp);
            // With no material selected, the profile receives an empty string instead of null.
            string materialId = materialValue == null ? string.Empty : materialValue.ToString();
            p.Material = materialId;
            p.Option = this.OptionCheckBox.Checked;
            p.Attachment = (TrapezeHangerAttachment)ControlValueReader.Invoke(this.AttachmentLookUp);
            // Each of the four strut tiers gets its own StrutTierData, so no two tiers share one
            // object. Each tier is fully filled from its own bearer, size and type controls before
            // it is passed to the profile.
            StrutTierData firstStrutTier = new StrutTierData();
            firstStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Invoke(this.ContentToBearerLookUp);
            firstStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.StrutSizeLookUp);
            firstStrutTier.StrutType = (StrutType)ControlValueReader.Invoke(this.orientationRadio);
            p.StrutTier = firstStrutTier;
            StrutTierData secondStrutTier = new StrutTierData();
            secondStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Invoke(this.SecondContentToBearerLookUp);
            secondStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.SecondStrutSizeLookUp);
            secondStrutTier.StrutType = (StrutType)ControlValueReader.Invoke(this.SecondStrutTypeRadioGroup);
            p.SecondStrutTier = secondStrutTier;
            StrutTierData thirdStrutTier = new StrutTierData();
            thirdStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Invoke(this.ThirdContentToBearerLookUp);
            thirdStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.ThirdStrutSizeLookUp);
            thirdStrutTier.StrutType = (StrutType)ControlValueReader.Invoke(this.ThirdStrutTypeRadioGroup);
            p.ThirdStrutTier = thirdStrutTier;
            StrutTierData fourthStrutTier = new StrutTierData();
            fourthStrutTier.ContentToBearer = (ContentToBearer)ControlValueReader.Invoke(this.FourthContentToBearerLookUp);
            fourthStrutTier.StrutSize = (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.FourthStrutSizeLookUp);
            fourthStrutTier.StrutType = (StrutType)ControlValueReader.Invoke(this.FourthStrutTypeRadioGroup);
            p.FourthStrutTier = fourthStrutTier;
            p.MaxSpacing = (double)(ControlValueReader.Invoke(this.MaxSpacingTextBox) ?? IntConstants.GetDouble(28360));
            p.BracingSpacing = (double)(ControlValueReader.Invoke(this.BracingSpacingTextBox) ?? IntConstants.GetDouble(28368));
            // The centred flag is applied before the rod-centre option is read from its group.
            p.Centered = this.CenteredCheckBox.Checked;
            // The rod-centre option comes from the Tag of the first checked CheckEdit in the
            // group. At least one box must be checked, because First() throws on an empty
            // sequence. Each Tag must hold a RodCenterOption value for the cast to succeed.
            p.RodCenterOption = (RodCenterOption)CheckEditCollectionFinder.Find(this.RodCenterOptionsGroup, IntConstants.GetInt(28376) != 0).OfType<CheckEdit>().Where((CheckEdit x) => x.Checked).Select((CheckEdit x) => x.Tag).First();
            p.Offset = (double)(ControlValueReader.Invoke(this.OffsetTextBox) ?? IntConstants.GetDouble(28380));
            p.HardwareSize = (HardwareSize)ControlValueReader.Invoke(this.HardwareSizeLookUp);
            p.AutoSpacing = this.AutoSpacingCheckBox.Checked;
            p.ShowWarnings = this.WarningsCheckBox.Checked;
            p.CollisionAdjustment = (CollisionAdjustments)ControlValueReader.Invoke(this.CollisionAdjustmentLookUp);
            p.Thickness = (double)(ControlValueReader.Invoke(this.ThicknessComboBox) ?? IntConstants.GetDouble(28388));
            p.Extension = (double)(ControlValueReader.Invoke(this.ExtensionTextBox) ?? IntConstants.GetDouble(28396));
            p.Width = (double)(ControlValueReader.Invoke(this.WidthTextBox) ?? IntConstants.GetDouble(28404));
            p.Length = (double)(ControlValueReader.Invoke(this.LengthTextBox) ?? IntConstants.GetDouble(28412));
            p.MaximumLength = (double)(ControlValueReader.Invoke(this.MaximumLengthTextBox) ?? IntConstants.GetDouble(28420));
            p.MinimumLength = (double)(ControlValueReader.Invoke(this.MinimumLengthTextBox) ?? IntConstants.GetDouble(28428));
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
