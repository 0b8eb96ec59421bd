/*
 * Adds the Revit command captioned "Hanger Profiles": running it hands the active document to
 * ShowConfigurationDialog for HangerFamiliesConfigurationData and then reports success to Revit.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.HangerPlacement;

namespace alleBex
{
    /// <summary>Edits the document's hanger family profiles.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class HangerFamiliesConfigurationCommand : ExternalCommandBase
    {
        protected override string ButtonText => "Hanger Profiles";

        /// <summary>
        /// Manual transaction mode means Revit opens no transaction around Execute, so any change
        /// to the document must happen in a transaction that the called code starts itself.
        /// </summary>
        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            commandData.Application.ActiveUIDocument.Document.ShowConfigurationDialog<HangerFamiliesConfigurationData>();
            return Result.Succeeded;
        }
    }
}
