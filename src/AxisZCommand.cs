/*
 * Binds the shared axis rotation command to Z; outside floor plans this means the view's viewing
 * direction.
 */
namespace alleBex
{
    using Autodesk.Revit.Attributes;

    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class AxisZCommand : AxisCommandBase
    {
        protected override Axis Direction
        {
            get
            {
                return Axis.Z;
            }
        }
    }
}
