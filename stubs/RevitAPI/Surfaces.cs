// Stand-in for the host's API (Autodesk.Revit.DB surfaces): planes, planar faces and the intersections of lines
// with lines and with faces, with real vector math. The stand-in's elements have no geometry, so no element gives a
// face; a planar face is unbounded (its whole plane).
using System;
using System.Collections;
using System.Collections.Generic;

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
    }

    /// <summary>The points where two geometric objects meet.</summary>
    public class IntersectionResultArray : IEnumerable
    {
        private readonly List<IntersectionResult> results = new List<IntersectionResult>();

        internal IntersectionResultArray(IntersectionResult result) { results.Add(result); }

        public int Size => results.Count;

        public IEnumerator GetEnumerator() => results.GetEnumerator();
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
    }

    /// <summary>A flat face.</summary>
    public class PlanarFace : Face
    {
        private readonly Plane plane;

        internal PlanarFace(Plane plane) { this.plane = plane; }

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
            resultArray = new IntersectionResultArray(new IntersectionResult(start + direction * t));
            return SetComparisonResult.Overlap;
        }
    }
}
