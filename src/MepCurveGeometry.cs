/*
 * Handles an MEP curve with the plain element geometry behaviour, unchanged.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    internal class MepCurveGeometry :
        ElementGeometry
    {
        public MepCurveGeometry(MEPCurve pipe, View view) : base(pipe, view)
        {
        }

        
    }
}
