/*
 * Captures a fabrication part's geometry for a view in one of two forms. One is instance geometry
 * with no transform. The other is the first geometry instance's symbol geometry paired with its
 * transform.
 */
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal class FabricationPartGeometry : ProviderSlotRecord
    {
        public FabricationPartGeometry(FabricationPart part, View view, bool useInstanceGeometry) : base(part, view)
        {
            if (useInstanceGeometry)
            {
                var instance = RevitGeometryUtilities.GetGeometryInstance(this);

                Geometry = instance?.GetInstanceGeometry();
                BasisTransform = null;
                return;
            }

            var firstInstance = RevitGeometryUtilities.GetTransformableGeometry(this).OfType<GeometryInstance>().FirstOrDefault();

            // With no geometry instance, both Geometry and BasisTransform become null.
            Geometry = firstInstance?.GetSymbolGeometry();

            BasisTransform = firstInstance?.Transform;
        }
    }
}
