/*
 * Captures an element's geometry for a view. The constructor sets aside geometry items that have
 * no symbol geometry, and takes the first geometry instance's symbol geometry and its transform.
 * GetPoints gathers connector, midpoint and centerline points and maps them through that transform
 * when one is set.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal class ElementGeometry : ProviderSlotRecord
    {
        private readonly List<GeometryObject> _nonSymbolGeometry;

        internal ElementGeometry(Element pipe, View view) : base(pipe, view)
        {
            _nonSymbolGeometry = new List<GeometryObject>();

            //Collect any on-the-fly geometry and save it for later.
            foreach (var geometryObject in RevitGeometryUtilities.GetTransformableGeometry(this))
            {
                // Items returning null have no symbol geometry to map, so they are kept separately
                // in NonSymbolGeometry.
                if (geometryObject.GetSymbolGeometry() is null)
                    _nonSymbolGeometry.Add(geometryObject);
            }

            //Try to transform all existing geometry
            var firstInstance = RevitGeometryUtilities.GetTransformableGeometry(this).OfType<GeometryInstance>().FirstOrDefault();

            // With no geometry instance, Geometry and BasisTransform keep whatever the base
            // constructor left.
            if (null != firstInstance)
            {
                Geometry = firstInstance.GetSymbolGeometry();
                BasisTransform = firstInstance.Transform;
            }

        }

        public List<GeometryObject> NonSymbolGeometry => _nonSymbolGeometry;

        public override IEnumerable<XYZ> GetPoints()
        {
            var result = GetConnectorPoints().Select(x => x.Coord)
                .Concat(GetMidpointKeyPoints())
                .Concat(GetCenterlinePoints());

            // A null transform returns the points unchanged.
            return null == BasisTransform
                ? result
                : result.Select(it => BasisTransform.OfPoint(it));
        }
    }
}
