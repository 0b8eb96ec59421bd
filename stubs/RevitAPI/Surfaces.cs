// Stand-in for the host's API (Autodesk.Revit.DB surfaces and geometry): planes, planar faces, solids and the
// intersections of lines with lines and with faces, with real vector math; and an element's geometry as the stand-in
// knows it: a wall's or a floor's one solid, the six rectangular planar faces of its body box (Hosts.cs), each with
// its outward normal; another element's location line and its connectors' points, an instance's in its family's own
// coordinates under its placement. No other element gives a face or a solid, and no solid has curved faces; a planar
// face made on its own (not a solid's side) is unbounded (its whole plane). Solid booleans are not rebuilt.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>A point in the two parameters of a surface.</summary>
    public class UV
    {
        public UV(double u, double v)
        {
            U = u;
            V = v;
        }

        public double U { get; }
        public double V { get; }

        public double DistanceTo(UV other) => Math.Sqrt((U - other.U) * (U - other.U) + (V - other.V) * (V - other.V));
    }

    /// <summary>How two geometric objects compare.</summary>
    public enum SetComparisonResult
    {
        Disjoint = 2,
        Overlap = 4
    }

    /// <summary>A point where two geometric objects meet.</summary>
    public class IntersectionResult
    {
        internal IntersectionResult(XYZ point) { XYZPoint = point; }

        public XYZ XYZPoint { get; }

        /// <summary>Where on the curve the point lies, as a curve's projection gives it: its distance from the curve's origin.</summary>
        public double Parameter { get; internal set; }

        /// <summary>How far the projected point is from the curve, as a curve's projection gives it.</summary>
        public double Distance { get; internal set; }
    }

    /// <summary>The points where two geometric objects meet.</summary>
    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> results = new List<IntersectionResult>();

        internal IntersectionResultArray(IntersectionResult result) { results.Add(result); }

        public int Size => results.Count;

        public IEnumerator GetEnumerator() => results.GetEnumerator();
    }

    public partial class Line
    {
        /// <summary>The point of the line (of its whole length for an unbound one, else of its span) nearest to <paramref name="point"/>.</summary>
        public IntersectionResult Project(XYZ point)
        {
            double along = (point - Origin).DotProduct(Direction);
            if (IsBound)
            {
                along = Math.Max(0, Math.Min(GetEndPoint(1).DistanceTo(Origin), along));
            }
            XYZ nearest = Origin + Direction * along;
            return new IntersectionResult(nearest) { Parameter = along, Distance = nearest.DistanceTo(point) };
        }
    }

    public abstract partial class Curve
    {
        /// <summary>
        /// Where this curve meets <paramref name="curve"/>: Overlap with the meeting point, or Disjoint with no results.
        /// Only lines are modelled; two lines along one another give Overlap with no point.
        /// </summary>
        public SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            XYZ p = GetEndPoint(0), d1 = GetEndPoint(1) - p;
            XYZ q = curve.GetEndPoint(0), d2 = curve.GetEndPoint(1) - q;
            XYZ normal = d1.CrossProduct(d2);
            double denominator = normal.DotProduct(normal);
            if (denominator < 1e-18)
            {
                // Parallel: they meet only when one lies along the other and their spans overlap.
                XYZ dir = d1.Normalize();
                double offset = (q - p).CrossProduct(dir).GetLength();
                double a = (q - p).DotProduct(dir), b = (curve.GetEndPoint(1) - p).DotProduct(dir);
                bool overlap = offset < 1e-9 && Math.Max(a, b) >= -1e-9 && Math.Min(a, b) <= d1.GetLength() + 1e-9;
                return overlap ? SetComparisonResult.Overlap : SetComparisonResult.Disjoint;
            }
            double s = (q - p).CrossProduct(d2).DotProduct(normal) / denominator;
            double t = (q - p).CrossProduct(d1).DotProduct(normal) / denominator;
            XYZ onThis = p + d1 * s, onOther = q + d2 * t;
            if (s < -1e-9 || s > 1 + 1e-9 || t < -1e-9 || t > 1 + 1e-9 || onThis.DistanceTo(onOther) > 1e-9)
            {
                return SetComparisonResult.Disjoint;
            }
            resultArray = new IntersectionResultArray(new IntersectionResult(onThis));
            return SetComparisonResult.Overlap;
        }
    }

    /// <summary>A piece of an element's geometry.</summary>
    public abstract class GeometryObject
    {
    }

    /// <summary>An edge of an element's geometry.</summary>
    public class Edge : GeometryObject
    {
        private readonly Curve curve;

        internal Edge(Curve curve) { this.curve = curve; }

        public Curve AsCurve() => curve;
    }

    /// <summary>The pieces of an element's geometry.</summary>
    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects;

        internal GeometryElement(IEnumerable<GeometryObject> objects) { this.objects = new List<GeometryObject>(objects); }

        public IEnumerator<GeometryObject> GetEnumerator() => objects.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>The geometry of a placed family: its family's geometry, in the family's own coordinates, under the placement's transform.</summary>
    public class GeometryInstance : GeometryObject
    {
        private readonly GeometryElement symbolGeometry;

        internal GeometryInstance(GeometryElement symbolGeometry, Transform transform)
        {
            this.symbolGeometry = symbolGeometry;
            Transform = transform;
        }

        public Transform Transform { get; }

        public GeometryElement GetSymbolGeometry() => symbolGeometry;

        /// <summary>The family's geometry where the instance stands.</summary>
        public GeometryElement GetInstanceGeometry() => new GeometryElement(symbolGeometry.Select(o =>
            o is Point p ? Point.Create(Transform.OfPoint(p.Coord)) : o is Line l ? Line.CreateBound(Transform.OfPoint(l.GetEndPoint(0)), Transform.OfPoint(l.GetEndPoint(1))) : o));
    }

    /// <summary>How much detail a view shows.</summary>
    public enum ViewDetailLevel
    {
        Undefined = 0,
        Coarse = 1,
        Medium = 2,
        Fine = 3
    }

    /// <summary>What an element's geometry is asked for (the stand-in's geometry is the same whatever is asked).</summary>
    public class Options
    {
        public View View { get; set; }

        /// <summary>Whether the geometry's pieces should carry references to the element (the stand-in's take none).</summary>
        public bool ComputeReferences { get; set; }

        /// <summary>The detail level that the geometry is asked at.</summary>
        public ViewDetailLevel DetailLevel { get; set; }

        /// <summary>Whether pieces that the views do not show are asked for too.</summary>
        public bool IncludeNonVisibleObjects { get; set; }
    }

    /// <summary>A closed solid, given by its faces.</summary>
    public class Solid : GeometryObject
    {
        internal Solid(IEnumerable<Face> faces) { Faces = new FaceArray(faces); }

        /// <summary>The solid's faces.</summary>
        public FaceArray Faces { get; }

        /// <summary>The six planar faces of a box: each side's rectangle, on the plane of that side, with its outward normal.</summary>
        internal static Solid OfBox(BoundingBoxXYZ box)
        {
            Transform t = box.Transform;
            XYZ min = box.Min, max = box.Max, size = max - min;
            XYZ[] axes = { t.BasisX, t.BasisY, t.BasisZ };
            double[] lengths = { size.X, size.Y, size.Z };
            var faces = new List<Face>();
            for (int a = 0; a < 3; a++)
            {
                // The two other axes in turn (b then c, so that b x c is along a).
                int b = (a + 1) % 3, c = (a + 2) % 3;
                foreach (bool atMax in new[] { false, true })
                {
                    XYZ corner = t.OfPoint(min + Local(a, atMax ? lengths[a] : 0));
                    // Outward at the max side is +a, whose plane runs along b then c; at the min side c then b.
                    int u = atMax ? b : c, v = atMax ? c : b;
                    XYZ normal = atMax ? axes[a] : axes[a].Negate();
                    faces.Add(new PlanarFace(Plane.Create(corner, axes[u], normal), lengths[u], lengths[v]));
                }
            }
            return new Solid(faces);
        }

        /// <summary>The vector of <paramref name="length"/> along the box's own axis <paramref name="axis"/> (0 X, 1 Y, 2 Z).</summary>
        private static XYZ Local(int axis, double length) => new XYZ(axis == 0 ? length : 0, axis == 1 ? length : 0, axis == 2 ? length : 0);
    }

    /// <summary>The faces of a solid.</summary>
    public class FaceArray : IEnumerable
    {
        private readonly List<Face> faces;

        internal FaceArray(IEnumerable<Face> faces) { this.faces = new List<Face>(faces); }

        /// <summary>How many faces there are.</summary>
        public int Size => faces.Count;

        public IEnumerator GetEnumerator() => faces.GetEnumerator();
    }

    /// <summary>Operations on solids.</summary>
    public static class SolidUtils
    {
        /// <summary>A new solid: <paramref name="solid"/> moved by <paramref name="transform"/>, each face's plane with it.</summary>
        public static Solid CreateTransformed(Solid solid, Transform transform) => new Solid(solid.Faces.Cast<Face>().Select(f => f.CreateTransformed(transform)));
    }

    public partial class Element
    {
        /// <summary>
        /// The element's geometry: a wall's or a floor's one solid, the six faces of its body; a placed instance's as one
        /// geometry instance, of its connectors' points in its own coordinates; another element's location line and its
        /// connectors' points.
        /// </summary>
        public GeometryElement get_Geometry(Options options)
        {
            BoundingBoxXYZ body = Body;
            if (body != null)
            {
                return new GeometryElement(new GeometryObject[] { Solid.OfBox(body) });
            }
            if (Location is LocationPoint point)
            {
                Transform placement = Transform.CreateBasis(point.Orientation.BasisX, point.Orientation.BasisY, point.Orientation.BasisZ, point.Point);
                var symbol = new GeometryElement(ConnectorList.Select(c => (GeometryObject)Point.Create(placement.Inverse.OfPoint(c.Origin))));
                return new GeometryElement(new GeometryObject[] { new GeometryInstance(symbol, placement) });
            }
            var pieces = new List<GeometryObject>();
            if (Location is LocationCurve curve)
            {
                pieces.Add(curve.Curve);
            }
            pieces.AddRange(ConnectorList.Select(c => Point.Create(c.Origin)));
            return new GeometryElement(pieces);
        }

        /// <summary>The piece of geometry that <paramref name="reference"/> points at: an element's one edge is its location curve; null for an element with none.</summary>
        public GeometryObject GetGeometryObjectFromReference(Reference reference) => Location is LocationCurve location ? new Edge(location.Curve) : null;
    }

    /// <summary>A surface of faces.</summary>
    public abstract class Surface
    {
        /// <summary>The point of the surface nearest to <paramref name="point"/>, in the surface's parameters, and the distance to it.</summary>
        public abstract void Project(XYZ point, out UV uv, out double distance);
    }

    /// <summary>An unbounded plane, given by its origin, its two axes and its normal.</summary>
    public class Plane : Surface
    {
        private Plane(XYZ origin, XYZ xVec, XYZ normal)
        {
            Origin = origin;
            Normal = normal;
            XVec = xVec;
            YVec = normal.CrossProduct(xVec);
        }

        public XYZ Origin { get; }
        public XYZ Normal { get; }
        public XYZ XVec { get; }
        public XYZ YVec { get; }

        /// <summary>The plane through <paramref name="origin"/> with the unit axis <paramref name="xVec"/> and the unit <paramref name="normal"/> square to it.</summary>
        internal static Plane Create(XYZ origin, XYZ xVec, XYZ normal) => new Plane(origin, xVec, normal);

        /// <summary>This plane moved by <paramref name="transform"/>: its origin as a point, its axes and normal as vectors.</summary>
        internal Plane CreateTransformed(Transform transform) => new Plane(transform.OfPoint(Origin), transform.OfVector(XVec), transform.OfVector(Normal));

        /// <summary>The plane through <paramref name="origin"/> square to <paramref name="normal"/>.</summary>
        public static Plane CreateByNormalAndOrigin(XYZ normal, XYZ origin)
        {
            XYZ n = normal.Normalize();
            return new Plane(origin, n.CrossProduct(Math.Abs(n.Z) < 0.9 ? XYZ.BasisZ : XYZ.BasisX).Normalize(), n);
        }

        /// <summary>The plane through three points that are not on one line, with its origin at the first.</summary>
        public static Plane CreateByThreePoints(XYZ first, XYZ second, XYZ third)
        {
            XYZ normal = (second - first).CrossProduct(third - first);
            if (normal.GetLength() < 1e-9)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The points lie on one line.");
            }
            return new Plane(first, (second - first).Normalize(), normal.Normalize());
        }

        public override void Project(XYZ point, out UV uv, out double distance)
        {
            XYZ relative = point - Origin;
            uv = new UV(relative.DotProduct(XVec), relative.DotProduct(YVec));
            distance = Math.Abs(relative.DotProduct(Normal));
        }
    }

    /// <summary>A face of a solid.</summary>
    public abstract class Face
    {
        public abstract Surface GetSurface();

        /// <summary>Where <paramref name="curve"/> meets the face: Overlap with the meeting point, or Disjoint with no results.</summary>
        public abstract SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray);

        /// <summary>The face moved by <paramref name="transform"/>.</summary>
        internal abstract Face CreateTransformed(Transform transform);
    }

    /// <summary>
    /// A flat face: the rectangle of its plane from the plane's origin along its XVec and YVec by the face's two
    /// lengths (a side of a solid), or the whole plane.
    /// </summary>
    public class PlanarFace : Face
    {
        private readonly Plane plane;
        private readonly double lengthX;
        private readonly double lengthY;

        /// <summary>A face of the whole plane.</summary>
        internal PlanarFace(Plane plane) : this(plane, double.PositiveInfinity, double.PositiveInfinity) { }

        /// <summary>The rectangle of the plane from its origin, <paramref name="lengthX"/> along its XVec and <paramref name="lengthY"/> along its YVec.</summary>
        internal PlanarFace(Plane plane, double lengthX, double lengthY)
        {
            this.plane = plane;
            this.lengthX = lengthX;
            this.lengthY = lengthY;
        }

        public XYZ FaceNormal => plane.Normal;

        public XYZ Origin => plane.Origin;

        public override Surface GetSurface() => plane;

        public override SetComparisonResult Intersect(Curve curve, out IntersectionResultArray resultArray)
        {
            resultArray = null;
            XYZ start = curve.GetEndPoint(0), direction = curve.GetEndPoint(1) - start;
            double along = direction.DotProduct(plane.Normal);
            if (Math.Abs(along) < 1e-12)
            {
                return SetComparisonResult.Disjoint;
            }
            double t = (plane.Origin - start).DotProduct(plane.Normal) / along;
            if (t < -1e-9 || t > 1 + 1e-9)
            {
                return SetComparisonResult.Disjoint;
            }
            XYZ point = start + direction * t;
            double x = (point - plane.Origin).DotProduct(plane.XVec), y = (point - plane.Origin).DotProduct(plane.YVec);
            if (x < -1e-9 || x > lengthX + 1e-9 || y < -1e-9 || y > lengthY + 1e-9)
            {
                return SetComparisonResult.Disjoint;
            }
            resultArray = new IntersectionResultArray(new IntersectionResult(point));
            return SetComparisonResult.Overlap;
        }

        internal override Face CreateTransformed(Transform transform) => new PlanarFace(plane.CreateTransformed(transform), lengthX, lengthY);
    }
}
