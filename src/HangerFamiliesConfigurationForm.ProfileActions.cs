/*
 * Handles the profile commands of the hanger-family configuration form. The addItem command
 * removes the selected profile after a confirmation. The browseItem, addButton and deleteButton
 * commands ask for a name in an input box and pass it to a rename, apply or replace action on a
 * ClickContext. That context holds the selected profile's index, found through
 * TryFindProfileIndex, and after every change the profile combo is refilled. The file also
 * converts the color editor to and from profile data and supplies default profiles that derived
 * forms may override.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using alleBex.Core.Revit.HangerPlacement;
using System;
using System.Drawing;
using System.Linq;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether [skip validation].
        /// </summary>
        /// <value><c>true</c> if [skip validation]; otherwise, <c>false</c>.</value>
        internal bool SkipValidation { get => skipValidation; set => skipValidation = value; }

        /// <summary>
        /// True only while the tab control is enabled and the combo does not show the reserved
        /// profile name, so the reserved profile is never treated as editable.
        /// </summary>
        private bool IsEditable
        {
            get
            {
                if (tabControl.Enabled)
                    return FamilyComboBox.Text != HangerFamiliesConfigurationProfileBase.ReservedName;
                return false;
            }
        }

        #endregion Properties

        #region Methods

        private void OnBarItemClick(object sender, ItemClickEventArgs e)
        {
            var context = new ClickContext();
            context.Owner = this;
            // With no selected profile, the three listed items stop here because they use
            // context.Index; other items go on with the index FindIndex left.
            if (!TryFindProfileIndex(out context.Index))
            {
                var barItem = e.Item;
                var nonNoneConfigItems = new BarItem[]
                    {
                        addItem,
                        addButton,
                        deleteButton,
                    };

                if (nonNoneConfigItems.Contains(barItem))
                    return;
            }
            // This item removes the selected profile at once instead of asking for a name, then
            // refills the combo with an empty name because that profile no longer exists.
            if (e.Item == addItem)
            {
                if (MessageBoxPresenter.Confirm(
                        ResourceStrings.GetString(87979) + profileGroup.Text + ResourceStrings.GetString(88006),
                        e.Item.Caption))
                {
                    profiles.RemoveAt(context.Index);
                    SkipValidation = true;

                    PopulateProfileCombo(string.Empty);
                }

                return;
            }

            FamilyComboBox.ClosePopup();
            // When pending changes are not confirmed, the command stops before any dialog opens.
            if (!ConfirmPendingChanges())
                return;

            XtraInputBoxArgs args =
                new XtraInputBoxArgs(null, null, null, null, null, null, 0, DefaultBoolean.Default, MessageBeepSound.None);
            args.Owner = this;
            args.Caption = e.Item.Caption;
            args.Showing += ShowMessageDialog;
            Action<string> invokeAfterAction;
            if (e.Item == browseItem)
            {
                args.Prompt = ResourceStrings.GetString(88131) + profileGroup.Text;
                invokeAfterAction = context.RenameProfile;
            }
            else if (e.Item == addButton && FamilyComboBox.Text != HangerFamiliesConfigurationProfileBase.ReservedName)
            {
                args.Prompt =
                    ResourceStrings.GetString(88182) +
                    profileGroup.Text +
                    ResourceStrings.GetString(14833) +
                    FamilyComboBox.Text +
                    ResourceStrings.GetString(4504);
                args.DefaultResponse = FamilyComboBox.Text;
                invokeAfterAction = context.ApplyValue;
            }
            else if (e.Item == deleteButton)
            {
                args.Prompt =
                    ResourceStrings.GetString(88233) +
                    profileGroup.Text +
                    ResourceStrings.GetString(14833) +
                    FamilyComboBox.Text +
                    ResourceStrings.GetString(4504);
                // The suggested name is a resource prefix followed by the current profile name.
                args.DefaultResponse = ResourceStrings.GetString(88296) + FamilyComboBox.Text;
                invokeAfterAction = context.ReplaceProfile;
            }
            else
            {
                return;
            }
            NameMatchContext match;
            // Prompts again until the trimmed name matches no existing profile under
            // NameMatchContext.MatchesExpectedName, or the user cancels.
            while (true)
            {
                match = new NameMatchContext();
                object result = XtraInputBox.Show(args);
                match.ExpectedName = result as string;
                // A cancelled input box yields no string, so the command ends with nothing saved
                // or changed.
                if (match.ExpectedName == null)
                    return;
                match.ExpectedName = match.ExpectedName.Trim();
                if (!profiles.Any(match.MatchesExpectedName))
                    break;
                MessageBoxPresenter.ShowWarning(
                    ResourceStrings.GetString(88313) + profileGroup.Text + ResourceStrings.GetString(88338),
                    ResourceStrings.GetString(2972)
                );
                // The re-shown box keeps the rejected name so the user can edit it instead of
                // retyping.
                args.DefaultResponse = match.ExpectedName;
            }
            // Runs only after a unique name is accepted, before the chosen action and the combo
            // refresh.
            SaveProfile();

            invokeAfterAction(match.ExpectedName);
            PopulateProfileCombo(match.ExpectedName);
        }

        /// <summary>
        /// Helper method to find the index of the selected Configuration
        /// </summary>
        /// <param name="index">Index of the selected Configuration</param>
        /// <returns><c>true</c> if the Configuration exists <c>false</c> otherwise</returns>
        private bool TryFindProfileIndex(out int index)
        {
            // List.FindIndex gives the first profile for which IsSelectedProfile is true, or -1
            // when none is, which makes this method return false.
            index =
                profiles.
                FindIndex(IsSelectedProfile);
            return index >= 0;
        }

        private protected void StoreColor(HangerFamiliesConfigurationDataBase data)
        {
            // The color is stored as one signed ARGB integer; opaque red (A 255, R 255, G 0, B 0)
            // becomes 0xFFFF0000, which is -65536, and RestoreColor turns it back with
            // Color.FromArgb.
            data.Color = colorEdit.Color.ToArgb();
        }

        private protected void RestoreColor(HangerFamiliesConfigurationDataBase data)
        {
            colorEdit.Color = Color.FromArgb(data.Color);
        }

        /// <summary>
        /// A new profile, with the default settings: the one shown for a name that no profile has, and the one that
        /// an added or copied profile starts from.
        /// </summary>
        private protected virtual HangerFamiliesConfigurationProfileBase FindProfile()
        {
            return new HangerFamiliesConfigurationProfileBase();
        }

        /// <summary>
        /// A new profile, with the default settings, that the controls' values are written into.
        /// </summary>
        private protected virtual HangerFamiliesConfigurationProfileBase GetDefaultProfile()
        {
            return new HangerFamiliesConfigurationProfileBase();
        }

        #endregion Methods
    }
}
