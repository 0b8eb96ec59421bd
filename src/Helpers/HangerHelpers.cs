// The obfuscator's helpers of the hanger family profile editor: each stands for one call, constructor or property access.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    internal static class ProfileTypeFormatter
    {
        internal static HangerContentSelection Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.ContentSelection;
    }

    internal static class SingletonHolder1022
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Diameter;
    }

    internal static class DescriptionFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Clearance;
    }

    internal static class InstanceHolder169
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Spacing;
    }

    internal static class BoolFormatter
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Enabled;
    }

    internal static class TypeLookUpSource
    {
        internal static string Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Material;
    }

    internal static class BoolSource
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Option;
    }

    internal static class InstanceHolder0227
    {
        internal static TrapezeHangerAttachment Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Attachment;
    }

    internal static class ProfileSource
    {
        internal static StrutTierData Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.StrutTier;
    }

    internal static class SingletonHolder0272
    {
        internal static StrutTierData Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.SecondStrutTier;
    }

    internal static class ObjectPool
    {
        internal static StrutTierData Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.ThirdStrutTier;
    }

    internal static class FinishSource
    {
        internal static StrutTierData Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.FourthStrutTier;
    }

    internal static class WidthFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.MaxSpacing;
    }

    internal static class SingletonHolder1123
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.BracingSpacing;
    }

    internal static class InstanceHolder547
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Centered;
    }

    internal static class ProtectedSelfHolder95
    {
        internal static RodCenterOption Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.RodCenterOption;
    }

    internal static class CommentFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Offset;
    }

    internal static class Anchor085
    {
        internal static HardwareSize Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.HardwareSize;
    }

    internal static class SingletonHolder274
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.AutoSpacing;
    }

    internal static class InstanceHolder338
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.ShowWarnings;
    }

    internal static class ManufacturerFormatter
    {
        internal static CollisionAdjustments Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.CollisionAdjustment;
    }

    internal static class StaticHolder19
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Thickness;
    }

    internal static class NoteFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Extension;
    }

    internal static class CodeFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Width;
    }

    internal static class QuantityFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Length;
    }

    internal static class InstanceHolder0875
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.MaximumLength;
    }

    internal static class MaxLoadFormatter
    {
        internal static double Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.MinimumLength;
    }

    internal static class ActiveFlagFormatter
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Sway;
    }

    internal static class UsedFlagFormatter
    {
        internal static bool Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Hardware;
    }

    internal static class ProtectedSelfHolder91
    {
        internal static string Invoke(HangerFamiliesConfigurationProfileBase profile) => profile.Name;
    }

    internal static class InstanceHolder172
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, string value) => profile.Name = value;
    }

    internal static class SingletonHolder664
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, HangerContentSelection value) => profile.ContentSelection = value;
    }

    internal static class ProfileDiameterApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Diameter = value;
    }

    internal static class ProfileClearanceApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Clearance = value;
    }

    internal static class InstanceHolder0295
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Spacing = value;
    }

    internal static class SingletonHolder433
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.Enabled = value;
    }

    internal static class MaterialApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, string value) => profile.Material = value;
    }

    internal static class ProfileOptionApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.Option = value;
    }

    internal static class AttachmentApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, TrapezeHangerAttachment value) => profile.Attachment = value;
    }

    internal static class StrutTierAttacher
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, StrutTierData value) => profile.StrutTier = value;
    }

    internal static class SecondStrutTierLinker
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, StrutTierData value) => profile.SecondStrutTier = value;
    }

    internal static class ThirdStrutTierLinker
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, StrutTierData value) => profile.ThirdStrutTier = value;
    }

    internal static class FileMapper
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, StrutTierData value) => profile.FourthStrutTier = value;
    }

    internal static class MaxSpacingApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.MaxSpacing = value;
    }

    internal static class SelfInstanceHolder25
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.BracingSpacing = value;
    }

    internal static class InstanceHolder062
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.Centered = value;
    }

    internal static class SingletonHolder302
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, RodCenterOption value) => profile.RodCenterOption = value;
    }

    internal static class InstanceHolder574
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Offset = value;
    }

    internal static class HardwareSizeApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, HardwareSize value) => profile.HardwareSize = value;
    }

    internal static class AutoSpacingFlagApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.AutoSpacing = value;
    }

    internal static class Anchor091
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.ShowWarnings = value;
    }

    internal static class InstanceHolder178
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, CollisionAdjustments value) => profile.CollisionAdjustment = value;
    }

    internal static class ThicknessApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Thickness = value;
    }

    internal static class SingletonHolder684
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Extension = value;
    }

    internal static class WidthApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Width = value;
    }

    internal static class SableNode
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.Length = value;
    }

    internal static class InstanceHolder505
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.MaximumLength = value;
    }

    internal static class InstanceHolder0623
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, double value) => profile.MinimumLength = value;
    }

    internal static class Anchor002
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.Sway = value;
    }

    internal static class HardwareFlagApplier
    {
        internal static void Invoke(HangerFamiliesConfigurationProfileBase profile, bool value) => profile.Hardware = value;
    }

    internal static class ObjectSource
    {
        internal static ContentToBearer Invoke(StrutTierData tier) => tier.ContentToBearer;
    }

    internal static class IdSource
    {
        internal static TrapezeHangerStrutSize Invoke(StrutTierData tier) => tier.StrutSize;
    }

    internal static class IndexSource
    {
        internal static StrutType Invoke(StrutTierData tier) => tier.StrutType;
    }

    internal static class Holder0403
    {
        internal static void Invoke(StrutTierData tier, ContentToBearer value) => tier.ContentToBearer = value;
    }

    internal static class StrutSizeApplier
    {
        internal static void Invoke(StrutTierData tier, TrapezeHangerStrutSize value) => tier.StrutSize = value;
    }

    internal static class StaticInstanceHolder18
    {
        internal static void Invoke(StrutTierData tier, StrutType value) => tier.StrutType = value;
    }

    internal static class Anchor018
    {
        internal static StrutTierData Create() => new StrutTierData();
    }

    internal static class SingletonHolder036
    {
        internal static List<HangerFamiliesConfigurationProfileBase> Get(HangerFamiliesConfigurationForm form) => form.ConfigProfiles;
    }

    internal static class InstanceHolder602
    {
        internal static HangerFamiliesConfigurationProfileBase Invoke(List<HangerFamiliesConfigurationProfileBase> profiles, int index) => profiles[index];
    }

    internal static class ProfileStore
    {
        internal static void Invoke(List<HangerFamiliesConfigurationProfileBase> profiles, HangerFamiliesConfigurationProfileBase profile) => profiles.Add(profile);
    }

    internal static class Sentinel059
    {
        internal static void Get(HangerFamiliesConfigurationForm form, bool skip) => form.SkipValidation = skip;
    }

    internal static class HarborBox
    {
        internal static void Invoke(Control control, object value) => ((BaseEdit)control).EditValue = value;
    }

    internal static class CheckValueBinder
    {
        internal static void Invoke(CheckEdit check, bool value) => check.Checked = value;
    }

    internal static class AudioMixer
    {
        internal static object Invoke(CheckEdit check) => check.Tag;
    }

    internal static class SymbolCodeReader
    {
        internal static string Invoke(FamilySymbol symbol) => symbol.Family?.Name;
    }

    internal static class ControlValueReader
    {
        /// <summary>A text field's number (null when it holds none), or another editor's value.</summary>
        internal static object Invoke(Control control) =>
            control is TextEdit || control is ComboBoxEdit
                ? (double.TryParse(control.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double number) ? (object)number : null)
                : ((BaseEdit)control).EditValue;
    }

    internal static class CheckEditCollectionFinder
    {
        /// <summary>The controls of <paramref name="group"/>, with theirs when <paramref name="nested"/>.</summary>
        internal static IEnumerable FindAll(GroupControl group, bool nested) => Find(group, nested);

        internal static IEnumerable Find(Control group, bool nested)
        {
            foreach (Control control in group.Controls)
            {
                yield return control;
                if (nested)
                {
                    foreach (object inner in Find(control, true))
                    {
                        yield return inner;
                    }
                }
            }
        }
    }
}

namespace alleBex
{
    internal static class StringAs
    {
        internal static string AsString(object value) => value as string;
    }

    internal static class InstanceHolder1022
    {
        internal static Stream Invoke(MessageDialogOptions options) => options.Icon;
    }

    internal static class PioneerBox
    {
        internal static PictureBoxSizeMode Get() => PictureBoxSizeMode.Zoom;
    }

    internal static class InstanceHolder0246
    {
        internal static void Invoke(PictureEdit picture, PictureBoxSizeMode mode) => picture.SizeMode = mode;
    }

    internal static class CaptionSetter
    {
        internal static void Invoke(PictureEdit picture, System.Drawing.Image image) => picture.Image = image;
    }
}
