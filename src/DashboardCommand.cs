using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>Opens the family browser, the window that the family-selection part registers for it.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class DashboardCommand : ExternalCommandBase
    {
        protected override string ButtonText => "Family browser";

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ElementCollector.ShowWindow(this);
            return Result.Succeeded;
        }
    }
}
