/*
 * Adds the Revit command captioned "External Integrations": running it hands the active document
 * to ShowConfigurationDialog for ExternalIntegrationConfigurationData and then reports success to
 * Revit.
 */
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.Integration;

namespace alleBex
{
    /// <summary>Edits the document's integrations with other tools.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class ExternalIntegrationConfigurationCommand : ExternalCommandBase
    {
        protected override string ButtonText => "External Integrations";

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            commandData.Application.ActiveUIDocument.Document.ShowConfigurationDialog<ExternalIntegrationConfigurationData>();
            // Succeeded is returned whenever the dialog call doesn't throw, so a cancelled dialog
            // is not reported to Revit as cancelled.
            return Result.Succeeded;
        }
    }
}
