using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTab;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    internal partial class HangerFamiliesConfigurationForm : SelectionFilterFormBase
    {
        /// <summary>
        /// The editor's layout: the profile picker with the toolbar that adds, renames, copies and deletes profiles,
        /// the profile's settings on four tabs, and OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            barManager = new BarManager(components);
            toolbar = new Bar(barManager, "Profiles");
            browseItem = new BarButtonItem { Caption = "Add" };
            addButton = new BarButtonItem { Caption = "Rename" };
            deleteButton = new BarButtonItem { Caption = "Copy" };
            addItem = new BarButtonItem { Caption = "Delete" };
            topDock = new BarDockControl();
            bottomDock = new BarDockControl();
            leftDock = new BarDockControl();
            rightDock = new BarDockControl();
            profileGroup = new GroupControl { Text = "Profile", Dock = DockStyle.Top, Height = 50 };
            FamilyComboBox = new ComboBoxEdit { Location = new Point(10, 20), Size = new Size(250, 22) };
            tabControl = new XtraTabControl { Dock = DockStyle.Fill };
            generalPage = new XtraTabPage { Text = "General" };
            ExtraPage = new XtraTabPage { Text = "Struts" };
            advancedPage = new XtraTabPage { Text = "Advanced" };
            ModePage = new XtraTabPage { Text = "Display" };
            profileStore = new ActionButton { ButtonText = "OK", IsDialog = true, CancelVisible = true, CancelCaption = "Cancel" };
            var buttonRow = new Panel { Dock = DockStyle.Bottom, Height = 40 };

            ContentSelectionRadioGroup = Radio<HangerContentSelection>();
            DiameterTextBox = new TextEdit();
            ClearanceTextBox = new TextEdit();
            SpacingComboBox = new ComboBoxEdit();
            EnableCheckEdit = new CheckEdit { Text = "Enabled" };
            MaterialLookUp = new LookUpEdit();
            OptionCheckBox = new CheckEdit { Text = "Option" };
            AttachmentLookUp = LookUp<TrapezeHangerAttachment>();
            ContentToBearerLookUp = LookUp<ContentToBearer>();
            SecondContentToBearerLookUp = LookUp<ContentToBearer>();
            ThirdContentToBearerLookUp = LookUp<ContentToBearer>();
            FourthContentToBearerLookUp = LookUp<ContentToBearer>();
            StrutSizeLookUp = LookUp<TrapezeHangerStrutSize>();
            SecondStrutSizeLookUp = LookUp<TrapezeHangerStrutSize>();
            ThirdStrutSizeLookUp = LookUp<TrapezeHangerStrutSize>();
            FourthStrutSizeLookUp = LookUp<TrapezeHangerStrutSize>();
            orientationRadio = Radio<StrutType>();
            SecondStrutTypeRadioGroup = Radio<StrutType>();
            ThirdStrutTypeRadioGroup = Radio<StrutType>();
            FourthStrutTypeRadioGroup = Radio<StrutType>();
            MaxSpacingTextBox = new TextEdit();
            BracingSpacingTextBox = new TextEdit();
            CenteredCheckBox = new CheckEdit { Text = "Centered" };
            RodCenterOptionsGroup = new GroupControl { Text = "Rod centres", Size = new Size(200, 30 + 24 * Enum.GetValues(typeof(RodCenterOption)).Length) };
            OffsetTextBox = new TextEdit();
            HardwareSizeLookUp = LookUp<HardwareSize>();
            AutoSpacingCheckBox = new CheckEdit { Text = "Automatic spacing" };
            WarningsCheckBox = new CheckEdit { Text = "Warnings" };
            CollisionAdjustmentLookUp = LookUp<CollisionAdjustments>();
            ThicknessComboBox = new ComboBoxEdit();
            ExtensionTextBox = new TextEdit();
            WidthTextBox = new TextEdit();
            LengthTextBox = new TextEdit();
            MaximumLengthTextBox = new TextEdit();
            MinimumLengthTextBox = new TextEdit();
            SwayCheckBox = new CheckEdit { Text = "Sway bracing" };
            HardwareCheckBox = new CheckEdit { Text = "Hardware" };
            colorEdit = new ColorEdit();

            // the rod centres: one check box an option, each the only one checked
            int y = 22;
            foreach (RodCenterOption option in Enum.GetValues(typeof(RodCenterOption)))
            {
                var check = new CheckEdit { Text = option.ToString(), Tag = option, Location = new Point(10, y), Size = new Size(180, 22) };
                check.CheckedChanged += (sender, e) =>
                {
                    if (check.Checked)
                    {
                        RodCenterOptionsGroup.Controls.OfType<CheckEdit>().Where(other => other != check).ToList().ForEach(other => other.Checked = false);
                    }
                };
                RodCenterOptionsGroup.Controls.Add(check);
                y += 24;
            }
            Layout(generalPage, ("Content", ContentSelectionRadioGroup), ("Diameter", DiameterTextBox), ("Clearance", ClearanceTextBox), ("Spacing", SpacingComboBox),
                ("", EnableCheckEdit), ("Family type", MaterialLookUp), ("", OptionCheckBox), ("Attachment", AttachmentLookUp));
            Layout(ExtraPage, ("Tier 1", ContentToBearerLookUp), ("", StrutSizeLookUp), ("", orientationRadio), ("Tier 2", SecondContentToBearerLookUp), ("", SecondStrutSizeLookUp), ("", SecondStrutTypeRadioGroup),
                ("Tier 3", ThirdContentToBearerLookUp), ("", ThirdStrutSizeLookUp), ("", ThirdStrutTypeRadioGroup), ("Tier 4", FourthContentToBearerLookUp), ("", FourthStrutSizeLookUp), ("", FourthStrutTypeRadioGroup));
            Layout(advancedPage, ("Maximum spacing", MaxSpacingTextBox), ("Bracing spacing", BracingSpacingTextBox), ("", CenteredCheckBox), ("", RodCenterOptionsGroup), ("Offset", OffsetTextBox),
                ("Hardware size", HardwareSizeLookUp), ("", AutoSpacingCheckBox), ("", WarningsCheckBox), ("Collisions", CollisionAdjustmentLookUp), ("Thickness", ThicknessComboBox), ("Extension", ExtensionTextBox),
                ("Width", WidthTextBox), ("Length", LengthTextBox), ("Maximum length", MaximumLengthTextBox), ("Minimum length", MinimumLengthTextBox), ("", SwayCheckBox), ("", HardwareCheckBox));
            Layout(ModePage, ("Colour", colorEdit));

            // the toolbar: its items act on the profile in the picker
            barManager.DockControls.AddRange(new[] { topDock, bottomDock, leftDock, rightDock });
            barManager.Form = this;
            barManager.Items.AddRange(new BarItem[] { browseItem, addButton, deleteButton, addItem });
            toolbar.DockStyle = BarDockStyle.Top;
            foreach (BarButtonItem item in new[] { browseItem, addButton, deleteButton, addItem })
            {
                toolbar.AddItem(item);
                item.ItemClick += OnBarItemClick;
            }
            foreach (BarDockControl dock in new[] { topDock, bottomDock, leftDock, rightDock })
            {
                dock.CausesValidation = false;
                dock.Manager = barManager;
                dock.Size = Size.Empty;
            }
            topDock.Dock = DockStyle.Top;
            bottomDock.Dock = DockStyle.Bottom;
            leftDock.Dock = DockStyle.Left;
            rightDock.Dock = DockStyle.Right;
            profileGroup.Controls.Add(FamilyComboBox);
            FamilyComboBox.EditValueChanging += OnCheckChanging;
            FamilyComboBox.SelectedIndexChanged += OnProfileSelected;
            tabControl.TabPages.AddRange(new[] { generalPage, ExtraPage, advancedPage, ModePage });
            tabControl.SelectedTabPage = generalPage;
            ClientSize = new Size(520, 640);
            Text = "Hanger Family Profiles";
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(tabControl);
            Controls.Add(profileGroup);
            Controls.Add(buttonRow);
            Controls.Add(leftDock);
            Controls.Add(rightDock);
            Controls.Add(bottomDock);
            Controls.Add(topDock);
            buttonRow.Controls.Add(profileStore);
            tabControl.BringToFront();
        }

        /// <summary>Places each control under the one before, with its label on its left.</summary>
        private static void Layout(XtraTabPage page, params (string label, Control control)[] rows)
        {
            page.AutoScroll = true;
            int y = 10;
            foreach ((string label, Control control) in rows)
            {
                page.Controls.Add(new LabelControl { Text = label, Location = new Point(10, y + 3), Size = new Size(140, 20) });
                control.Location = new Point(160, y);
                if (control.Width < 200)
                {
                    control.Width = 250;
                }
                page.Controls.Add(control);
                y += Math.Max(control.Height, 22) + 6;
            }
        }

        private static LookUpEdit LookUp<T>() => new LookUpEdit { Properties = { DataSource = Enum.GetValues(typeof(T)) } };

        private static RadioGroup Radio<T>()
        {
            var radio = new RadioGroup { Size = new Size(250, 26 * Enum.GetValues(typeof(T)).Length) };
            radio.Properties.Items.AddRange(Enum.GetValues(typeof(T)).Cast<object>().Select(v => new RadioGroupItem(v, v.ToString())).ToArray());
            return radio;
        }
    }
}
