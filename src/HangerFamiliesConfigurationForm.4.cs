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
            internal void ShowPictureWithCaption(ValueTuple<PictureEdit, string> item)
            {
                ValueTuple<PictureEdit, string> tuple = item;
                PictureEdit pictureEdit = tuple.Item1;
                string text = tuple.Item2;
                InstanceHolder0246.Invoke(pictureEdit, PioneerBox.Get());
                CaptionSetter.Invoke(pictureEdit, ImageFactory.Get(ResourceLoader.Combine(StaticInstanceHolder89.Get(), text)));
            }

            internal string GetFamilySymbolLabel(FamilySymbol symbol) => InstanceHolder09.Invoke(symbol);
            internal string GetFamilySymbolCode(FamilySymbol symbol) => SymbolCodeReader.Invoke(symbol);
            /// <summary>
            /// Returns the same text as GetFamilySymbolLabel, since both call InstanceHolder09.
            /// </summary>
            internal string GetFamilySymbolTitle(FamilySymbol symbol) => InstanceHolder09.Invoke(symbol);
            /// <summary>
            /// Divides by the constant, so a stored value equal to it displays as 1 and half of it
            /// as 0.5.
            /// </summary>
            internal double ToDisplayLength(double value) => value / IntConstants.GetDouble(91556);

            internal string FormatLength(double length)
            {
                return ElementQueries.FormatValue(length, DialogResultProvider.Value, DefaultProvider.Get(), IntConstants.GetInt(91564) != 0);
            }
            internal double ToDisplayDistance(double value) => value / IntConstants.GetDouble(91568);

            /// <summary>
            /// Same call as FormatLength except for its own flag constant, which counts as true
            /// when it is non-zero.
            /// </summary>
            internal string FormatDistance(double length)
            {
                return ElementQueries.FormatValue(length, DialogResultProvider.Value, DefaultProvider.Get(), IntConstants.GetInt(91576) != 0);
            }

            internal void StyleFirstLabel(BaseControl control)
            {
                EditorEventBinder.Bind(control, null, ResourceStrings.GetString(264602), ResourceStrings.GetString(264719));
            }
            internal void StyleSecondLabel(BaseControl control)
            {
                EditorEventBinder.Bind(control, null, ResourceStrings.GetString(264750), ResourceStrings.GetString(265010));
            }

            internal string GetProfileName(HangerFamiliesConfigurationProfileBase profile) => ProtectedSelfHolder91.Invoke(profile);

            internal void ShowMessageDialog(object sender, XtraMessageShowingArgs e)
            {
                // The cast throws InvalidCastException unless InstanceHolder0293 returns an
                // XtraForm. A new MessageDialogOptions is built for every message.
                EditorEventBinder.ShowDialog((XtraForm)InstanceHolder0293.Invoke(e), InstanceHolder1022.Invoke(new MessageDialogOptions()), (string)null, IntConstants.GetInt(91580) != 0);
            }

            internal bool IsChecked(CheckEdit checkEdit) => InstanceHolder0532.Invoke(checkEdit);
            internal object GetCheckTag(CheckEdit checkEdit) => AudioMixer.Invoke(checkEdit);
        }

        private sealed class ClickContext
        {
            public HangerFamiliesConfigurationForm Owner;
            public int Index;

            internal void RenameProfile(string name)
            {
                HangerFamiliesConfigurationProfileBase profile = Owner.FindProfile();
                // Renaming comes before ProfileStore so the stored profile carries the new name.
                InstanceHolder172.Invoke(profile, name);
                ProfileStore.Invoke(SingletonHolder036.Get(Owner), profile);
            }

            internal void ApplyValue(string name)
            {
                InstanceHolder172.Invoke(InstanceHolder602.Invoke(SingletonHolder036.Get(Owner), Index), name);
                Sentinel059.Get(Owner, IntConstants.GetInt(91584) != 0);
            }

            internal void ReplaceProfile(string name)
            {
                HangerFamiliesConfigurationProfileBase profile = Owner.FindProfile();
                // The name is set after CopyProperties, so it is the last write to profile before
                // ProfileStore receives it.
                ResourceLoader.CopyProperties<HangerFamiliesConfigurationProfileBase, HangerFamiliesConfigurationProfileBase>(InstanceHolder602.Invoke(SingletonHolder036.Get(Owner), Index), profile);
                InstanceHolder172.Invoke(profile, name);
                ProfileStore.Invoke(SingletonHolder036.Get(Owner), profile);
            }
        }

        private sealed class NameMatchContext
        {
            public string ExpectedName;

            internal bool MatchesExpectedName(HangerFamiliesConfigurationProfileBase profile) =>
                ComboSelectionReader.AreEqual(ProtectedSelfHolder91.Invoke(profile), ExpectedName);
        }

        private sealed class RodCenterContext
        {
            public HangerFamiliesConfigurationProfileBase Profile;

            /// <summary>
            /// The check box tag must box a RodCenterOption or its underlying integer type; a null
            /// tag or any other type makes this unboxing cast throw.
            /// </summary>
            internal bool IsRodCenterSelected(CheckEdit checkEdit) =>
                (RodCenterOption)AudioMixer.Invoke(checkEdit) == ProtectedSelfHolder95.Invoke(Profile);
        }
    }
}
