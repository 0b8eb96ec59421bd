using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;
using System.Collections;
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
            InstanceHolder172.Invoke(p, Holder092.Invoke(this.FamilyComboBox));
            // Casting the control value to an enum needs a selection to be present, because a null
            // value cannot be cast to a value type. The same holds for every lookup and radio
            // group cast below.
            SingletonHolder664.Invoke(p, (HangerContentSelection)ControlValueReader.Invoke(this.ContentSelectionRadioGroup));
            // An empty numeric control falls back to a stored default rather than to zero. The
            // result is then cast to double, so each control must yield a double when it has a
            // value. The other numeric fields follow this same pattern.
            ProfileDiameterApplier.Invoke(p, (double)(ControlValueReader.Invoke(this.DiameterTextBox) ?? IntConstants.GetDouble(28336)));
            ProfileClearanceApplier.Invoke(p, (double)(ControlValueReader.Invoke(this.ClearanceTextBox) ?? IntConstants.GetDouble(28344)));
            InstanceHolder0295.Invoke(p, (double)(ControlValueReader.Invoke(this.SpacingComboBox) ?? IntConstants.GetDouble(28352)));
            SingletonHolder433.Invoke(p, InstanceHolder0532.Invoke(this.EnableCheckEdit));
            object materialValue = ControlValueReader.Invoke(this.MaterialLookUp);
            // With no material selected, the profile receives TextHolder.Text instead of null.
            string materialId = materialValue == null ? TextHolder.Text : StringValueReader.Invoke(materialValue);
            MaterialApplier.Invoke(p, materialId);
            ProfileOptionApplier.Invoke(p, InstanceHolder0532.Invoke(this.OptionCheckBox));
            AttachmentApplier.Invoke(p, (TrapezeHangerAttachment)ControlValueReader.Invoke(this.AttachmentLookUp));
            // Each of the four strut tiers gets its own StrutTierData, so no two tiers share one
            // object. Each tier is fully filled from its own bearer, size and type controls before
            // it is passed to the profile.
            StrutTierData strutTierData = Anchor018.Create();
            Holder0403.Invoke(strutTierData, (ContentToBearer)ControlValueReader.Invoke(this.ContentToBearerLookUp));
            StrutSizeApplier.Invoke(strutTierData, (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.StrutSizeLookUp));
            StaticInstanceHolder18.Invoke(strutTierData, (StrutType)ControlValueReader.Invoke(this.orientationRadio));
            StrutTierAttacher.Invoke(p, strutTierData);
            StrutTierData strutTierData2 = Anchor018.Create();
            Holder0403.Invoke(strutTierData2, (ContentToBearer)ControlValueReader.Invoke(this.SecondContentToBearerLookUp));
            StrutSizeApplier.Invoke(strutTierData2, (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.SecondStrutSizeLookUp));
            StaticInstanceHolder18.Invoke(strutTierData2, (StrutType)ControlValueReader.Invoke(this.SecondStrutTypeRadioGroup));
            SecondStrutTierLinker.Invoke(p, strutTierData2);
            StrutTierData strutTierData3 = Anchor018.Create();
            Holder0403.Invoke(strutTierData3, (ContentToBearer)ControlValueReader.Invoke(this.ThirdContentToBearerLookUp));
            StrutSizeApplier.Invoke(strutTierData3, (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.ThirdStrutSizeLookUp));
            StaticInstanceHolder18.Invoke(strutTierData3, (StrutType)ControlValueReader.Invoke(this.ThirdStrutTypeRadioGroup));
            ThirdStrutTierLinker.Invoke(p, strutTierData3);
            StrutTierData strutTierData4 = Anchor018.Create();
            Holder0403.Invoke(strutTierData4, (ContentToBearer)ControlValueReader.Invoke(this.FourthContentToBearerLookUp));
            StrutSizeApplier.Invoke(strutTierData4, (TrapezeHangerStrutSize)ControlValueReader.Invoke(this.FourthStrutSizeLookUp));
            StaticInstanceHolder18.Invoke(strutTierData4, (StrutType)ControlValueReader.Invoke(this.FourthStrutTypeRadioGroup));
            FileMapper.Invoke(p, strutTierData4);
            MaxSpacingApplier.Invoke(p, (double)(ControlValueReader.Invoke(this.MaxSpacingTextBox) ?? IntConstants.GetDouble(28360)));
            SelfInstanceHolder25.Invoke(p, (double)(ControlValueReader.Invoke(this.BracingSpacingTextBox) ?? IntConstants.GetDouble(28368)));
            // The centred flag is applied before the rod-centre option is read from its group.
            InstanceHolder062.Invoke(p, InstanceHolder0532.Invoke(this.CenteredCheckBox));
            // The rod-centre option comes from the Tag of the first checked CheckEdit in the
            // group. At least one box must be checked, because First() throws on an empty
            // sequence. Each Tag must hold a RodCenterOption value for the cast to succeed.
            SingletonHolder302.Invoke(p, (RodCenterOption)((IEnumerable)CheckEditCollectionFinder.Find(this.RodCenterOptionsGroup, IntConstants.GetInt(28376) != 0)).OfType<CheckEdit>().Where((CheckEdit x) => x.Checked).Select((CheckEdit x) => x.Tag).First());
            InstanceHolder574.Invoke(p, (double)(ControlValueReader.Invoke(this.OffsetTextBox) ?? IntConstants.GetDouble(28380)));
            HardwareSizeApplier.Invoke(p, (HardwareSize)ControlValueReader.Invoke(this.HardwareSizeLookUp));
            AutoSpacingFlagApplier.Invoke(p, InstanceHolder0532.Invoke(this.AutoSpacingCheckBox));
            Anchor091.Invoke(p, InstanceHolder0532.Invoke(this.WarningsCheckBox));
            InstanceHolder178.Invoke(p, (CollisionAdjustments)ControlValueReader.Invoke(this.CollisionAdjustmentLookUp));
            ThicknessApplier.Invoke(p, (double)(ControlValueReader.Invoke(this.ThicknessComboBox) ?? IntConstants.GetDouble(28388)));
            SingletonHolder684.Invoke(p, (double)(ControlValueReader.Invoke(this.ExtensionTextBox) ?? IntConstants.GetDouble(28396)));
            WidthApplier.Invoke(p, (double)(ControlValueReader.Invoke(this.WidthTextBox) ?? IntConstants.GetDouble(28404)));
            SableNode.Invoke(p, (double)(ControlValueReader.Invoke(this.LengthTextBox) ?? IntConstants.GetDouble(28412)));
            InstanceHolder505.Invoke(p, (double)(ControlValueReader.Invoke(this.MaximumLengthTextBox) ?? IntConstants.GetDouble(28420)));
            InstanceHolder0623.Invoke(p, (double)(ControlValueReader.Invoke(this.MinimumLengthTextBox) ?? IntConstants.GetDouble(28428)));
            Anchor002.Invoke(p, InstanceHolder0532.Invoke(this.SwayCheckBox));
            HardwareFlagApplier.Invoke(p, InstanceHolder0532.Invoke(this.HardwareCheckBox));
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
