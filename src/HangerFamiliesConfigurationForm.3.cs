using System;
using System.Linq;
using alleBex.Core.Revit.HangerPlacement;
using DevExpress.XtraEditors;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        private protected void LoadProfileIntoControls(HangerFamiliesConfigurationProfileBase profile)
        {
            // The profile lives on a context object because IsRodCenterSelected reads it when it
            // is passed to First as a delegate.
            RodCenterContext context = new RodCenterContext();
            context.Profile = profile;

            // Value controls are filled through HarborBox with the value cast to object. Check
            // edits go through CheckValueBinder instead.
            HarborBox.Invoke(this.ContentSelectionRadioGroup, (object)ProfileTypeFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.DiameterTextBox, (object)SingletonHolder1022.Invoke(context.Profile));
            HarborBox.Invoke(this.ClearanceTextBox, (object)DescriptionFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.SpacingComboBox, (object)InstanceHolder169.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.EnableCheckEdit, BoolFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.MaterialLookUp, TypeLookUpSource.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.OptionCheckBox, BoolSource.Invoke(context.Profile));
            HarborBox.Invoke(this.AttachmentLookUp, (object)InstanceHolder0227.Invoke(context.Profile));

            // All four strut rows read the same three values, through ObjectSource, IdSource and
            // IndexSource. Only the profile member they read them from differs, so a new row
            // follows the same pattern.
            HarborBox.Invoke(this.ContentToBearerLookUp, (object)ObjectSource.Invoke(ProfileSource.Invoke(context.Profile)));
            HarborBox.Invoke(this.StrutSizeLookUp, (object)IdSource.Invoke(ProfileSource.Invoke(context.Profile)));
            HarborBox.Invoke(this.orientationRadio, (object)IndexSource.Invoke(ProfileSource.Invoke(context.Profile)));

            HarborBox.Invoke(this.SecondContentToBearerLookUp, (object)ObjectSource.Invoke(SingletonHolder0272.Invoke(context.Profile)));
            HarborBox.Invoke(this.SecondStrutSizeLookUp, (object)IdSource.Invoke(SingletonHolder0272.Invoke(context.Profile)));
            HarborBox.Invoke(this.SecondStrutTypeRadioGroup, (object)IndexSource.Invoke(SingletonHolder0272.Invoke(context.Profile)));

            HarborBox.Invoke(this.ThirdContentToBearerLookUp, (object)ObjectSource.Invoke(ObjectPool.Invoke(context.Profile)));
            HarborBox.Invoke(this.ThirdStrutSizeLookUp, (object)IdSource.Invoke(ObjectPool.Invoke(context.Profile)));
            HarborBox.Invoke(this.ThirdStrutTypeRadioGroup, (object)IndexSource.Invoke(ObjectPool.Invoke(context.Profile)));

            HarborBox.Invoke(this.FourthContentToBearerLookUp, (object)ObjectSource.Invoke(FinishSource.Invoke(context.Profile)));
            HarborBox.Invoke(this.FourthStrutSizeLookUp, (object)IdSource.Invoke(FinishSource.Invoke(context.Profile)));
            HarborBox.Invoke(this.FourthStrutTypeRadioGroup, (object)IndexSource.Invoke(FinishSource.Invoke(context.Profile)));

            HarborBox.Invoke(this.MaxSpacingTextBox, (object)WidthFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.BracingSpacingTextBox, (object)SingletonHolder1123.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.CenteredCheckBox, InstanceHolder547.Invoke(context.Profile));

            // The CheckEdit in RodCenterOptionsGroup that context.IsRodCenterSelected accepts gets
            // the check state. OfType skips any other kind of control. First throws
            // InvalidOperationException when no CheckEdit matches, so every stored rod-center
            // value needs a matching CheckEdit.
            CheckValueBinder.Invoke(
                ((System.Collections.IEnumerable)CheckEditCollectionFinder.FindAll(this.RodCenterOptionsGroup, IntConstants.Get(28436) != 0))
                    .OfType<CheckEdit>()
                    .First(new Func<CheckEdit, bool>(context.IsRodCenterSelected)),
                IntConstants.Get(28440) != 0);

            HarborBox.Invoke(this.OffsetTextBox, (object)CommentFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.HardwareSizeLookUp, (object)Anchor085.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.AutoSpacingCheckBox, SingletonHolder274.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.WarningsCheckBox, InstanceHolder338.Invoke(context.Profile));
            HarborBox.Invoke(this.CollisionAdjustmentLookUp, (object)ManufacturerFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.ThicknessComboBox, (object)StaticHolder19.Invoke(context.Profile));
            HarborBox.Invoke(this.ExtensionTextBox, (object)NoteFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.WidthTextBox, (object)CodeFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.LengthTextBox, (object)QuantityFormatter.Invoke(context.Profile));
            HarborBox.Invoke(this.MaximumLengthTextBox, (object)InstanceHolder0875.Invoke(context.Profile));
            HarborBox.Invoke(this.MinimumLengthTextBox, (object)MaxLoadFormatter.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.SwayCheckBox, ActiveFlagFormatter.Invoke(context.Profile));
            CheckValueBinder.Invoke(this.HardwareCheckBox, UsedFlagFormatter.Invoke(context.Profile));
        }

        public string LocalizedTitle
        {
            get
            {
                // Each getter builds a new MessageDialogOptions on every access. Nothing is cached
                // on the form.
                return new MessageDialogOptions().Title;
            }
        }

        public System.IO.Stream ProfileStream
        {
            get
            {
                return InstanceHolder1022.Invoke(new MessageDialogOptions());
            }
        }

        public string ProfileDescription
        {
            get
            {
                return new MessageDialogOptions().ProfileDescription;
            }
        }

        public Action SaveToRevit
        {
            get
            {
                // This is the backing field that the setter writes. It stays null until a caller
                // assigns a callback.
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
            // The designer components are released only on an explicit dispose. base.Dispose
            // always runs, whether or not disposing is set.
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
