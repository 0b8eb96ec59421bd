/*
 * Grid-point command that reuses the form workflow of FormCommandBase unchanged. It supplies only
 * its button text, its tooltip and a modality flag read from an integer constant, where any
 * nonzero value means modal.
 */
#nullable disable

namespace alleBex
{
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual)]
    [Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    internal class GenerateGridPointsCommand : FormCommandBase
    {
        public GenerateGridPointsCommand()
        {
        }

        protected override string ButtonText => ResourceStrings.GetString(37369);
        protected override string ToolTipText => ResourceStrings.GetString(37404);
        protected override bool IsModal => IntConstants.GetInt(9796) != 0;
    }
}
