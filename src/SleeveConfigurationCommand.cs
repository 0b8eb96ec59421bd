/*
 * Opens the sleeve configuration dialog for the active document. It first loads the stored
 * SleevesConfigurationData to see whether placement rules already exist. If they do, the user must
 * confirm before the dialog is shown.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
    [Transaction(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    internal class SleeveConfigurationCommand : ExternalCommandBase
    {
        /// <summary>
        /// Shared by every instance of this command and only read or written through HelpLinkUrl.
        /// </summary>
        private static string helpLinkUrl;
        protected override string ButtonText
        {
            get { return ResourceStrings.GetString(73216); }
        }

        protected override string LongDescription
        {
            get { return ResourceStrings.GetString(73247); }
        }
        internal static string HelpLinkUrl
        {
            get { return helpLinkUrl; }
            set { helpLinkUrl = value; }
        }

        public override string CommandName
        {
            get { return nameof(SleeveConfigurationCommand); }
        }

        public override Stream IconResource
        {
            get
            {
                return Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(ResourceStrings.GetString(73370));
            }
        }

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // The configuration is loaded here only to test for existing rules; the dialog call
            // below is given just the document.
            var doc = commandData.Application.ActiveUIDocument.Document;
            // If the document already holds rules, the user must confirm first. Declining
            // returns Cancelled before the dialog opens.
            if (ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc).SleevesPlacementDefinition.Any())
            {
                if (!MessageBoxPresenter.Confirm(ResourceStrings.GetString(73423), ResourceStrings.GetString(2386)))
                    return Result.Cancelled;
            }

            // Whatever the user does in the dialog, the command reports Succeeded, because the
            // dialog's outcome is not checked.
            ConfigurationHelper.ShowConfigurationDialog<SleevesConfigurationData>(doc);
            return Result.Succeeded;
        }
    }
}
