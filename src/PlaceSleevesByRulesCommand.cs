using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>Places the sleeves that the document's stored rules give, on the runs and hosts that the user picks.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class PlaceSleevesByRulesCommand : ExternalCommandBase
    {
        protected override string ButtonText => "Place Sleeves by Rules";

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements) =>
            SleevePlacer.Instance.Execute(commandData.Application.ActiveUIDocument.Document, null, CommandLogger, TransactionName, false);
    }
}
