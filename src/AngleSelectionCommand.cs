/*
 * Asks the user for an angle in a DevExpress input box and stores it for the active Revit
 * document. Execute seeds the box with the document's current angle setting and offers the preset
 * list in a combo box editor. It also hooks the dialog's Showing event, so OnMessageShowing can
 * bind editor events to the form before it appears. A null result ends the command without
 * changing anything; any other result is parsed as a number and handed to AngleSetting.Apply.
 */
namespace alleBex
{
    using System;
    using System.Windows.Forms;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.UI;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    /// <summary>
    /// With manual transaction mode, Revit starts no transaction around Execute.
    /// </summary>
    [Transaction(TransactionMode.Manual), Regeneration(RegenerationOption.Manual)]
    internal class AngleSelectionCommand : ExternalCommandBase
    {
        private static string helpLinkUrl;
        public AngleSelectionCommand()
        {
        }

        /// <summary>
        /// The preset angles, in degrees, that the angle box offers. The setter stores whatever it
        /// is given, null included.
        /// </summary>
        private static string[] availableAngleSelections = { "1", "5", "15", "30", "45", "90" };

        protected override string ButtonText =>
            ResourceStrings.GetString(14521);

        protected override string ToolTip =>
            ResourceStrings.GetString(14540);

        internal static string HelpLinkUrl
        {
            get
            {
                return helpLinkUrl;
            }
            set
            {
                helpLinkUrl = value;
            }
        }

        /// <summary>
        /// Reports the full name of FlagAvailability, not of this command class.
        /// </summary>
        public override string ClassName =>
            typeof(FlagAvailability).FullName;

        public override System.IO.Stream IconResource =>
            ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(14637));

        protected override bool IsEnabled =>
            IntConstants.Get(3236) != 0;

        /// <summary>
        /// Execute reads this property on each run, so assigning a new array changes the offered
        /// angles the next time the dialog opens.
        /// </summary>
        internal static string[] AvailableAngleSelections
        {
            get
            {
                return availableAngleSelections;
            }
            set
            {
                availableAngleSelections = value;
            }
        }

        protected override Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            IWin32Window owner = AddinContext.OwnerWindow;
            string prompt = ResourceStrings.GetString(14684);
            string caption = DialogCaption;
            double defaultValue = DocumentUserSettings.Of(ActiveDocumentProvider.Get()).Angle;
            // The default text is the stored angle formatted with ToString, so a stored 45.0 shows
            // as "45" and matches a preset entry.
            DevExpress.XtraEditors.XtraInputBoxArgs args = new DevExpress.XtraEditors.XtraInputBoxArgs(owner, prompt, caption, defaultValue.ToString());
            DevExpress.XtraEditors.ComboBoxEdit editor = new DevExpress.XtraEditors.ComboBoxEdit();
            ComboBoxItemCollection items = editor.Properties.Items;
            // Assigning the string array to object[] relies on array covariance, so the combo
            // items are the preset strings themselves.
            object[] angles = AvailableAngleSelections;
            items.AddRange(angles);
            editor.Properties.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)IntConstants.Get(3240);
            args.Editor = editor;
            args.Showing += new System.EventHandler<DevExpress.XtraEditors.XtraMessageShowingArgs>(OnMessageShowing);
            object result = DevExpress.XtraEditors.XtraInputBox.Show(args);
            // A null result skips the update and returns a separate result code.
            if (result == null)
            {
                return (Autodesk.Revit.UI.Result)IntConstants.Get(3244);
            }
            // A chosen preset such as "15" becomes 15.0 before it is applied to the active
            // document.
            AngleSetting.Apply(ActiveDocumentProvider.Get(), double.Parse(result.ToString()));
            return (Autodesk.Revit.UI.Result)IntConstants.Get(3248);
        }

        private void OnMessageShowing(object sender, DevExpress.XtraEditors.XtraMessageShowingArgs e)
        {
            // Runs as the dialog is about to show, passing the form, this command and a flag taken
            // from the constant table.
            EditorEventBinder.Bind((DevExpress.XtraEditors.XtraForm)e.Form, this, IntConstants.Get(3252) != 0);
        }
    }
}
