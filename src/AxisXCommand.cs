/*
 * Binds the shared axis rotation command to X, fixing its label, icon, help suffix and pivot
 * direction.
 */
namespace alleBex
{
    using Autodesk.Revit.Attributes;

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    class AxisXCommand : AxisCommandBase
    {
        protected override Axis Direction
        {
            get
            {
                return Axis.X;
            }
        }
    }
}
