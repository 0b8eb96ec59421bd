/*
 * Binds the shared axis rotation command to Y, fixing its label, icon, help suffix and pivot
 * direction.
 */
namespace alleBex
{
    using Autodesk.Revit.Attributes;

    [Regeneration(RegenerationOption.Manual)]
    [Transaction(TransactionMode.Manual)]
    class AxisYCommand : AxisCommandBase
    {
        protected override Axis Direction
        {
            get
            {
                return Axis.Y;
            }
        }
    }
}
