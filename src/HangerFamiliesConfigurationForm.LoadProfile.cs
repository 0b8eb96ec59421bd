/*
 * Copies a hanger profile into the form's editors and supplies the form's title, icon stream,
 * description, a settable action and disposal. LoadProfileIntoControls wraps the profile in a
 * RodCenterContext and writes each profile value to its editor in turn. That context then picks
 * one rod-center option to check. The title, icon and description come from a new
 * MessageDialogOptions on every read, so nothing here caches them.
 */
using System;
using System.Linq;
using alleBex.Core.Revit.HangerPlacement;
using DevExpress.XtraEditors;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        /// <summary>
        /// This only writes to controls and never reads them back into the profile. Controls are
        /// set in the order shown, so if a step throws, the controls above it keep their new values
        /// and the rest keep their old ones.
        /// </summary>
        private protected void LoadProfileIntoControls(HangerFamiliesConfigurationProfileBase profile)
        {
            // The profile goes through the context so the same object feeds both the plain
            // assignments and the context.IsRodCenterSelected predicate at the rod-center step.
            RodCenterContext context = new RodCenterContext();
            context.Profile = profile;

            // Value controls are filled through EditValue. Check edits are set through Checked
            // instead.
            this.ContentSelectionRadioGroup.EditValue = context.Profile.ContentSelection;
            this.DiameterTextBox.EditValue = context.Profile.Diameter;
            this.ClearanceTextBox.EditValue = context.Profile.Clearance;
            this.SpacingComboBox.EditValue = context.Profile.Spacing;
            this.EnableCheckEdit.Checked = context.Profile.Enabled;
            this.MaterialLookUp.EditValue = context.Profile.Material;
            this.OptionCheckBox.Checked = context.Profile.Option;
            this.AttachmentLookUp.EditValue = context.Profile.Attachment;

            // All four strut rows read the same three values, ContentToBearer, StrutSize and
            // StrutType. Only the profile member they read them from differs, so a new row
            // follows the same pattern.
            this.ContentToBearerLookUp.EditValue = context.Profile.StrutTier.ContentToBearer;
            this.StrutSizeLookUp.EditValue = context.Profile.StrutTier.StrutSize;
            this.orientationRadio.EditValue = context.Profile.StrutTier.StrutType;

            this.SecondContentToBearerLookUp.EditValue = context.Profile.SecondStrutTier.ContentToBearer;
            this.SecondStrutSizeLookUp.EditValue = context.Profile.SecondStrutTier.StrutSize;
            this.SecondStrutTypeRadioGroup.EditValue = context.Profile.SecondStrutTier.StrutType;

            this.ThirdContentToBearerLookUp.EditValue = context.Profile.ThirdStrutTier.ContentToBearer;
            this.ThirdStrutSizeLookUp.EditValue = context.Profile.ThirdStrutTier.StrutSize;
            this.ThirdStrutTypeRadioGroup.EditValue = context.Profile.ThirdStrutTier.StrutType;

            this.FourthContentToBearerLookUp.EditValue = context.Profile.FourthStrutTier.ContentToBearer;
            this.FourthStrutSizeLookUp.EditValue = context.Profile.FourthStrutTier.StrutSize;
            this.FourthStrutTypeRadioGroup.EditValue = context.Profile.FourthStrutTier.StrutType;

            this.MaxSpacingTextBox.EditValue = context.Profile.MaxSpacing;
            this.BracingSpacingTextBox.EditValue = context.Profile.BracingSpacing;
            this.CenteredCheckBox.Checked = context.Profile.Centered;

            // This finds the check edits inside RodCenterOptionsGroup, keeps only CheckEdit
            // instances, and sets Checked on the first one that IsRodCenterSelected accepts. Both
            // flags come from IntConstants lookups compared with zero. First throws
            // InvalidOperationException when no edit matches, so the group must hold one that the
            // context accepts, or the controls after this step stay unfilled.
            CheckEditCollectionFinder.Find(this.RodCenterOptionsGroup, IntConstants.Get(28436) != 0)
                .OfType<CheckEdit>()
                .First(new Func<CheckEdit, bool>(context.IsRodCenterSelected))
                .Checked = IntConstants.Get(28440) != 0;

            this.OffsetTextBox.EditValue = context.Profile.Offset;
            this.HardwareSizeLookUp.EditValue = context.Profile.HardwareSize;
            this.AutoSpacingCheckBox.Checked = context.Profile.AutoSpacing;
            this.WarningsCheckBox.Checked = context.Profile.ShowWarnings;
            this.CollisionAdjustmentLookUp.EditValue = context.Profile.CollisionAdjustment;
            this.ThicknessComboBox.EditValue = context.Profile.Thickness;
            this.ExtensionTextBox.EditValue = context.Profile.Extension;
            this.WidthTextBox.EditValue = context.Profile.Width;
            this.LengthTextBox.EditValue = context.Profile.Length;
            this.MaximumLengthTextBox.EditValue = context.Profile.MaximumLength;
            this.MinimumLengthTextBox.EditValue = context.Profile.MinimumLength;
            this.SwayCheckBox.Checked = context.Profile.Sway;
            this.HardwareCheckBox.Checked = context.Profile.Hardware;
        }

        public string LocalizedTitle
        {
            get
            {
                // A new options object is built on each read, so every read returns whatever its
                // constructor supplies at that moment.
                return new MessageDialogOptions().Title;
            }
        }

        public System.IO.Stream ProfileStream
        {
            get
            {
                // This returns the options object's Icon stream, not profile data, and nothing in
                // this getter disposes it.
                return new MessageDialogOptions().Icon;
            }
        }

        public string ProfileDescription
        {
            get
            {
                return new MessageDialogOptions().ProfileDescription;
            }
        }

        /// <summary>
        /// The property is backed by the refreshAction field. This file only stores and returns the
        /// action and never invokes it, so a null value is kept as is.
        /// </summary>
        public Action SaveToRevit
        {
            get
            {
                return this.refreshAction;
            }
            set
            {
                this.refreshAction = value;
            }
        }

        public void Reset()
        {
        }

        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, when disposing is true, not
            // during finalization. base.Dispose runs in both cases so the base form can release
            // its own resources.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
