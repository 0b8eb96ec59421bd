/*
 * Point generation command built on FormCommandBase. It differs from the grid command only in its
 * resource strings and in the integer constant whose nonzero value makes the form modal.
 */
#nullable disable

namespace alleBex
{
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    internal class GeneratePointsCommand : FormCommandBase
    {
        public GeneratePointsCommand()
        {
        }

        protected override string ButtonText => ResourceStrings.GetString(37162);
        protected override string ToolTipText => ResourceStrings.GetString(37191);
        protected override bool IsModal => IntConstants.GetInt(9792) != 0;
    }
}
