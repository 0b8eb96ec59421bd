/*
 * Supplies the small callbacks that the hanger family configuration form hands to its editors and
 * lists. DelegateCache holds callbacks that keep no state of their own: they load images, read
 * symbol and profile text, scale and format lengths, style labels and message dialogs, and read
 * check edits. ClickContext captures the owning form and a list index so that a later name entry
 * can rename, copy or append entries in the form's ConfigProfiles. NameMatchContext and
 * RodCenterContext each capture one value and act as predicates that compare items against it.
 */
using System;
using Autodesk.Revit.DB;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        internal sealed partial class DelegateCache
        {
            /// <summary>
            /// Item2 is used as an embedded resource name in the executing assembly, not as visible
            /// text. The zoom mode is set before the image is loaded.
            /// </summary>
            internal void ShowPictureWithCaption(ValueTuple<PictureEdit, string> item)
            {
                PictureEdit pictureEdit = item.Item1;
                string imageName = item.Item2;
                pictureEdit.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
                pictureEdit.Image = ImageFactory.CreateImage(ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), imageName));
            }

            /// <summary>
            /// Returns null when symbol is null.
            /// </summary>
            internal string GetFamilySymbolLabel(FamilySymbol symbol) => symbol?.Name;
            /// <summary>
            /// Unlike the label getter, this throws on a null symbol and returns null only when the
            /// symbol has no Family.
            /// </summary>
            internal string GetFamilySymbolCode(FamilySymbol symbol) => symbol.Family?.Name;
            /// <summary>
            /// Returns the same text as GetFamilySymbolLabel, since both read the symbol's Name.
            /// </summary>
            internal string GetFamilySymbolTitle(FamilySymbol symbol) => symbol?.Name;
            /// <summary>
            /// ToDisplayLength and ToDisplayDistance divide by separate constants, so their scales
            /// can be changed independently.
            /// </summary>
            internal double ToDisplayLength(double value) => value / IntConstants.GetDouble(91556);

            internal string FormatLength(double length)
            {
                return ElementQueries.FormatValue(length, AddinContext.ApplicationDataFolder, StorageKey.Length, IntConstants.GetInt(91564) != 0);
            }
            internal double ToDisplayDistance(double value) => value / IntConstants.GetDouble(91568);

            internal string FormatDistance(double length)
            {
                // This passes the same StorageKey.Length as FormatLength and differs only in the
                // constant behind the last flag.
                return ElementQueries.FormatValue(length, AddinContext.ApplicationDataFolder, StorageKey.Length, IntConstants.GetInt(91576) != 0);
            }

            internal void StyleFirstLabel(BaseControl control)
            {
                EditorEventBinder.Bind(control, null, ResourceStrings.GetString(264602), ResourceStrings.GetString(264719));
            }
            /// <summary>
            /// This differs from StyleFirstLabel only in the two resource string ids.
            /// </summary>
            internal void StyleSecondLabel(BaseControl control)
            {
                EditorEventBinder.Bind(control, null, ResourceStrings.GetString(264750), ResourceStrings.GetString(265010));
            }

            /// <summary>
            /// Throws on a null profile.
            /// </summary>
            internal string GetProfileName(HangerFamiliesConfigurationProfileBase profile) => profile.Name;

            internal void ShowMessageDialog(object sender, XtraMessageShowingArgs e)
            {
                // The cast throws InvalidCastException unless e.Form is an XtraForm. A new
                // MessageDialogOptions is built for every message.
                EditorEventBinder.Bind((XtraForm)e.Form, new MessageDialogOptions().Icon, (string)null, IntConstants.GetInt(91580) != 0);
            }

            internal bool IsChecked(CheckEdit checkEdit) => checkEdit.Checked;
            internal object GetCheckTag(CheckEdit checkEdit) => checkEdit.Tag;
        }

        /// <summary>
        /// Owner must be set before any method runs, and Index too for ApplyValue and
        /// ReplaceProfile. RenameProfile ignores Index.
        /// </summary>
        private sealed class ClickContext
        {
            public HangerFamiliesConfigurationForm Owner;
            public int Index;

            internal void RenameProfile(string name)
            {
                HangerFamiliesConfigurationProfileBase profile = Owner.FindProfile();
                // The name is set before the profile is added, so the stored profile carries it.
                profile.Name = name;
                Owner.ConfigProfiles.Add(profile);
            }

            internal void ApplyValue(string name)
            {
                Owner.ConfigProfiles[Index].Name = name;
                // SkipValidation is set only after the rename, from a constant.
                Owner.SkipValidation = IntConstants.GetInt(91584) != 0;
            }

            internal void ReplaceProfile(string name)
            {
                // The entry at Index is only read as the copy source. The copy is appended, so the
                // list grows by one and the original stays.
                HangerFamiliesConfigurationProfileBase profile = Owner.FindProfile();
                // The name is set after CopyProperties, so it is the last write to profile before
                // it is added to the list.
                ResourceLoader.CopyProperties<HangerFamiliesConfigurationProfileBase, HangerFamiliesConfigurationProfileBase>(Owner.ConfigProfiles[Index], profile);
                profile.Name = name;
                Owner.ConfigProfiles.Add(profile);
            }
        }

        private sealed class NameMatchContext
        {
            public string ExpectedName;

            /// <summary>
            /// string.Equals compares ordinally and case-sensitively, and two null names count as a
            /// match.
            /// </summary>
            internal bool MatchesExpectedName(HangerFamiliesConfigurationProfileBase profile) =>
                string.Equals(profile.Name, ExpectedName);
        }

        private sealed class RodCenterContext
        {
            public HangerFamiliesConfigurationProfileBase Profile;

            /// <summary>
            /// The Tag is cast to RodCenterOption, so a check edit whose Tag holds another type
            /// throws.
            /// </summary>
            internal bool IsRodCenterSelected(CheckEdit checkEdit) =>
                (RodCenterOption)checkEdit.Tag == Profile.RodCenterOption;
        }
    }
}
