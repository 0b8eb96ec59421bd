using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// The geometry of one element as a view shows it: its geometry (a placed family's in the family's own
    /// coordinates) and the transform that places that geometry in the project.
    /// </summary>
    internal abstract class ProviderSlotRecord
    {
        protected ProviderSlotRecord(Element element, View view)
        {
            Element = element;
            View = view;
        }

        internal Element Element { get; }

        internal View View { get; }

        /// <summary>The geometry that the points are read from; null when there is none.</summary>
        internal GeometryElement Geometry { get; set; }

        /// <summary>The transform from the geometry's coordinates to the project's; null when they are the project's.</summary>
        internal Transform BasisTransform { get; set; }

        /// <summary>
        /// The element's key points in project coordinates: the connectors' points of its geometry.
        /// </summary>
        public virtual IEnumerable<XYZ> GetPoints() => GetConnectorPoints().Select(point => OfPoint(point.Coord));

        internal XYZ OfPoint(XYZ point) => BasisTransform?.OfPoint(point) ?? point;

        internal XYZ OfVector(XYZ vector) => BasisTransform?.OfVector(vector) ?? vector;

        /// <summary>The points of the geometry (its connectors').</summary>
        protected IEnumerable<Point> GetConnectorPoints() => Geometry?.OfType<Point>() ?? Enumerable.Empty<Point>();

        /// <summary>The middles of the geometry's lines.</summary>
        protected IEnumerable<XYZ> GetMidpointKeyPoints() => GetLines().Select(line => (line.GetEndPoint(0) + line.GetEndPoint(1)) * 0.5);

        /// <summary>The ends of the geometry's lines.</summary>
        protected IEnumerable<XYZ> GetCenterlinePoints() => GetLines().SelectMany(line => new[] { line.GetEndPoint(0), line.GetEndPoint(1) });

        private IEnumerable<Line> GetLines() => Geometry?.OfType<Line>() ?? Enumerable.Empty<Line>();
    }

    /// <summary>Reads the geometry of a record's element.</summary>
    internal static class RevitGeometryUtilities
    {
        /// <summary>The pieces of the element's geometry as the record's view shows it.</summary>
        internal static IEnumerable<GeometryObject> GetTransformableGeometry(ProviderSlotRecord record) =>
            record.Element.get_Geometry(new Options { View = record.View });

        /// <summary>The first geometry instance of the element's geometry; null when it has none.</summary>
        internal static GeometryInstance GetGeometryInstance(ProviderSlotRecord record) => GetTransformableGeometry(record).OfType<GeometryInstance>().FirstOrDefault();

        /// <summary>The family geometry of a geometry instance; null for another piece of geometry.</summary>
        internal static GeometryElement GetSymbolGeometry(this GeometryObject geometryObject) => (geometryObject as GeometryInstance)?.GetSymbolGeometry();
    }
}
