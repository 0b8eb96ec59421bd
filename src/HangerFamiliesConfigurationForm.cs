/*
 * Lets the user edit a list of hanger family configuration profiles, one per entry in a family
 * combo box built from each profile's NominalSize(). When the selected entry changes, the matching
 * profile is found and loaded into the form's editors. Before a change is accepted, the form is
 * validated and the outgoing values are written back into ConfigProfiles. The one-shot
 * skipValidation flag lets a single change bypass that check-and-save step.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using alleBex.Core.Revit.HangerPlacement;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace alleBex
{
	internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
	{
		/// <summary>
		/// Working list that SaveProfile writes into by index; exposed through ConfigProfiles.
		/// </summary>
		private List<HangerFamiliesConfigurationProfileBase> profiles;
		private readonly Dictionary<HardwareSize, string> hardwareSizeLabels;
		private readonly Dictionary<ContentToBearer, string> contentBearerLabels;
		/// <summary>
		/// One-shot bypass: OnCheckChanging clears it the first time it returns early, so only one
		/// change skips validation and saving.
		/// </summary>
		private bool skipValidation;
		private Action refreshAction;
		private IContainer components;
		private ActionButton profileStore;
		private GroupControl profileGroup;
		private BarManager barManager;
		private Bar toolbar;
		private BarDockControl topDock;
		private BarDockControl bottomDock;
		private BarDockControl leftDock;
		private BarDockControl rightDock;
		private BarButtonItem browseItem;
		private BarButtonItem addButton;
		private BarButtonItem deleteButton;
		private BarButtonItem addItem;
		private ComboBoxEdit FamilyComboBox;
		private StandaloneBarDockControl standaloneDock;
		private GroupControl settingsGroup;
		private ColorEdit colorEdit;
		private XtraTabPage generalPage;
		protected GroupControl SizeGroup;
		protected CheckEdit EnableCheckEdit;
		protected LabelControl SizeLabel;
		private TextEdit DiameterTextBox;
		protected LabelControl MinSizeLabel;
		private TextEdit ClearanceTextBox;
		private ComboBoxEdit SpacingComboBox;
		private LabelControl bearerLabel;
		protected GroupControl BearerGroup;
		private GroupControl contentGroup;
		private LabelControl contentLabel;
		private LookUpEdit MaterialLookUp;
		private CheckEdit OptionCheckBox;
		private LookUpEdit AttachmentLookUp;
		private GroupControl OrientationGroup;
		private RadioGroup orientationRadio;
		private RadioGroup SecondStrutTypeRadioGroup;
		private RadioGroup ThirdStrutTypeRadioGroup;
		private RadioGroup FourthStrutTypeRadioGroup;
		private PictureEdit previewPicture;
		private PictureEdit iconPicture;
		private PictureEdit diagramPicture;
		private LabelControl noteLabel;
		private LabelControl titleLabel;
		private LabelControl descriptionLabel;
		private LabelControl widthLabel;
		private LabelControl heightLabel;
		private LabelControl depthLabel;
		private LookUpEdit FourthStrutSizeLookUp;
		private LookUpEdit ThirdStrutSizeLookUp;
		private LookUpEdit SecondStrutSizeLookUp;
		private LookUpEdit StrutSizeLookUp;
		private LookUpEdit ContentToBearerLookUp;
		private LookUpEdit SecondContentToBearerLookUp;
		private LookUpEdit ThirdContentToBearerLookUp;
		private LookUpEdit FourthContentToBearerLookUp;
		private GroupControl fixtureGroup;
		private CheckEdit CenteredCheckBox;
		private LabelControl fixtureLabel;
		private TextEdit BracingSpacingTextBox;
		private LabelControl fixtureWidthLabel;
		private TextEdit MaxSpacingTextBox;
		private GroupControl RodCenterOptionsGroup;
		private TextEdit OffsetTextBox;
		private CheckEdit loadCheck;
		private CheckEdit insulationCheck;
		private CheckEdit hangerCheck;
		private XtraTabPage advancedPage;
		private GroupControl advancedGroup;
		private CheckEdit SwayCheckBox;
		private LabelControl advancedLabel;
		private TextEdit MinimumLengthTextBox;
		private LabelControl offsetLabel;
		private TextEdit MaximumLengthTextBox;
		private LabelControl spacingLabel;
		private TextEdit LengthTextBox;
		private LabelControl rodLabel;
		private TextEdit WidthTextBox;
		private LabelControl clipLabel;
		private LabelControl anchorLabel;
		private LookUpEdit CollisionAdjustmentLookUp;
		private LabelControl boltLabel;
		private CheckEdit AutoSpacingCheckBox;
		private ComboBoxEdit ThicknessComboBox;
		private TextEdit ExtensionTextBox;
		protected XtraTabPage ExtraPage;
		private XtraTabControl tabControl;
		protected RadioGroup ContentSelectionRadioGroup;
		protected GroupControl ModeGroup;
		private LookUpEdit HardwareSizeLookUp;
		private CheckEdit HardwareCheckBox;
		protected LabelControl ModeLabel;
		private CheckEdit WarningsCheckBox;
		protected XtraTabPage ModePage;

		private HangerFamiliesConfigurationForm()
		{
			InitializeComponent();
		}

		internal List<HangerFamiliesConfigurationProfileBase> ConfigProfiles { get => profiles; set => profiles = value; }
		private protected Dictionary<HardwareSize, string> HangerSizeLookup => hardwareSizeLabels;
		/// <summary>
		/// Virtual so a derived form can supply its own content-to-bearer labels in place of the
		/// stored dictionary.
		/// </summary>
		private protected virtual Dictionary<ContentToBearer, string> ContentToBearerLookup => contentBearerLabels;

		private void OnCheckChanging(object sender, ChangingEventArgs e)
		{
			// When the form is not editable, the change goes through unchecked and the bypass flag
			// is reset as well.
			if (!IsEditable || skipValidation)
			{
				skipValidation = false;
				return;
			}

			// OR-ing keeps a cancel already set by an earlier handler; validation errors also
			// cancel, so the editor keeps its old value.
			e.Cancel = e.Cancel | HasValidationErrors();

			if (!e.Cancel)
			{
				// Runs only for an accepted change, so the values of the profile being left are
				// stored before another one is loaded.
				SaveProfile();
			}
		}

		private void OnProfileSelected(object sender, EventArgs e)
		{
			// An empty combo text disables every tab, so nothing can be edited without a selected
			// family.
			tabControl.Enabled = !string.IsNullOrEmpty(FamilyComboBox.Text);

			// A profile found by index in ConfigProfiles takes priority; otherwise FindProfile
			// supplies the one to show.
			HangerFamiliesConfigurationProfileBase config = TryFindProfileIndex(out int index) ? ConfigProfiles[index] : FindProfile();
			LoadProfileIntoControls(config);
			// Runs after the common controls are loaded, so the extra settings can build on the
			// loaded values.
			ApplyExtraSettings(config);
		}

		protected void SaveProfile()
		{
			// Starts from a fresh default profile, so any field ApplyFormValuesToProfile does not
			// set ends up with its default value rather than its previous one.
			HangerFamiliesConfigurationProfileBase config = GetDefaultProfile();

			ApplyFormValuesToProfile(config);

			// The rebuilt profile replaces the list entry only when an index is found; otherwise
			// ConfigProfiles is left unchanged.
			if (TryFindProfileIndex(out int index))
			{
				ConfigProfiles[index] = config;
			}
		}

		private void PopulateProfileCombo(string selectedValue)
		{
			var allHangerSizes = ConfigProfiles.Select(x => x.NominalSize()).ToArray();
			FamilyComboBox.Properties.Items.Clear();
			FamilyComboBox.Properties.Items.AddRange(allHangerSizes);
			// With zero or one profile there is nothing to switch to, so the combo becomes
			// read-only; two or more profiles keep it editable.
			FamilyComboBox.Properties.ReadOnly = allHangerSizes.Length <= 1;
			// Keeps the requested selection only if a profile still has that nominal size;
			// otherwise the text is cleared and no family is selected.
			FamilyComboBox.EditValue = allHangerSizes.Contains(selectedValue) ? selectedValue : "";
		}
	}
}
