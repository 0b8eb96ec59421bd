/*
 * Revit external command that loads the user's shortcut collection and lets the user edit clones
 * of its shortcuts in a ShortcutSelectionForm. Only when the dialog closes with OK and the form
 * reports Saved are the edited shortcuts written back, stored and then executed. The button is
 * hidden, and availability is decided by CommandAvailability.
 */
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Shortcuts;
using alleBex.Core.Revit.UI;
using alleBex.Core.Revit.Utility;
using Result = Autodesk.Revit.UI.Result;

namespace alleBex
{
    /// <summary>
    /// With manual transaction mode Revit opens no transaction for this command, so any model
    /// change made during Execute must start its own.
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    internal class RunAlignmentCommand : ExternalCommandBase
    {
        private readonly string buttonText = Strings.RunAlignment_Button_Help;

        protected override string ToolTip => Strings.RunAlignment_Definition;

        protected override string ButtonText => buttonText;

        internal static string HelpLinkUrl { get; set; }

        public override string ClassName => typeof(CommandAvailability).FullName;

        public override System.IO.Stream IconResource
        {
            get
            {
                string iconName = Strings.RunAlignment_Button_HelpIcon;
                return ResourceLoader.GetIcon(GetType(), iconName);
            }
        }
 
        protected override bool IsHidden => true;

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var data = ShortcutCollection.Create();
            // The form gets the DeepClone results rather than the objects GetUserShortcuts
            // returned. Only frm.Shortcuts is handed back to the collection, and only on save.
            var shortcuts = data.GetUserShortcuts().Select(s => ResourceLoader.DeepClone(s)).ToArray();
            using (var frm = new ShortcutSelectionForm(shortcuts))
            {

                // The return value is discarded, and the outcome is read from frm.DialogResult
                // below.
                _ = frm.ShowDialog(this, true);
                if (frm.DialogResult == DialogResult.OK)
                {
                    if (frm.Saved)
                    {
                        // The order matters: the new list is set first, so Store persists it and
                        // Execute acts on it.
                        data.SetUserShortcuts(frm.Shortcuts);
                        data.Store();
                        data.Execute();
                    }
                }
            }
            // Cancelling, or pressing OK without saving, still ends as Succeeded.
            return Result.Succeeded;
        }
    }
}
