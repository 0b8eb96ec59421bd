// Stand-in for the host's API (Autodesk.Revit.DB geometry): points, lines, transforms and boxes with real vector
// math. A geometry point refers to no element (the stand-in's geometry takes no references).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Autodesk.Revit.DB
{
    /// <summary>A point or vector in model space (feet).</summary>
    public class XYZ
    {
        public XYZ() : this(0, 0, 0) { }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public static XYZ operator +(XYZ a, XYZ b) => new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static XYZ operator -(XYZ a, XYZ b) => new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static XYZ operator *(XYZ a, double s) => new XYZ(a.X * s, a.Y * s, a.Z * s);

        public XYZ Add(XYZ other) => this + other;
        public XYZ Subtract(XYZ other) => this - other;
        public XYZ Multiply(double s) => this * s;

        /// <summary>The vector pointing the other way.</summary>
        public XYZ Negate() => this * -1;
        public double DotProduct(XYZ o) => X * o.X + Y * o.Y + Z * o.Z;
        public XYZ CrossProduct(XYZ o) => new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X);
        public double GetLength() => Math.Sqrt(DotProduct(this));
        public XYZ Normalize() => this * (1.0 / GetLength());
        public double DistanceTo(XYZ o) => (this - o).GetLength();
        public bool IsAlmostEqualTo(XYZ o) => DistanceTo(o) < 1e-9;

        /// <summary>The angle to <paramref name="o"/>, from 0 to pi.</summary>
        public double AngleTo(XYZ o) => Math.Acos(Math.Max(-1, Math.Min(1, Normalize().DotProduct(o.Normalize()))));

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.###}, {1:0.###}, {2:0.###})", X, Y, Z);
    }

    /// <summary>A curve of the model; only lines are modelled.</summary>
    public abstract partial class Curve : GeometryObject
    {
        public abstract XYZ GetEndPoint(int index);

        /// <summary>
        /// The point of the curve at <paramref name="parameter"/>: normalized, 0 at the start and 1 at the end;
        /// otherwise the distance along the curve from its start.
        /// </summary>
        public abstract XYZ Evaluate(double parameter, bool normalized);
    }

    /// <summary>A straight line between two points, or an unbound one through a point along a direction.</summary>
    public partial class Line : Curve
    {
        private readonly XYZ start;
        private readonly XYZ end;

        private Line(XYZ start, XYZ end)
        {
            this.start = start;
            this.end = end;
        }

        public static Line CreateBound(XYZ start, XYZ end) => new Line(start, end);

        public static Line CreateUnbound(XYZ origin, XYZ direction) => new Line(origin, origin + direction.Normalize()) { IsBound = false };

        public bool IsBound { get; private set; } = true;

        /// <summary>The line's start point (its origin).</summary>
        public XYZ Origin => start;

        public XYZ Direction => (end - start).Normalize();

        public override XYZ GetEndPoint(int index) => IsBound ? index == 0 ? start : end : throw new Autodesk.Revit.Exceptions.InvalidOperationException("The line is unbound.");

        /// <summary>
        /// The point of the line at <paramref name="parameter"/>: normalized, that share of the way from the start to
        /// the end (a bound line only); otherwise that distance from the start along the line's direction.
        /// </summary>
        public override XYZ Evaluate(double parameter, bool normalized)
        {
            if (!normalized)
            {
                return start + Direction * parameter;
            }
            if (!IsBound)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("An unbound line has no normalized parameter.", nameof(normalized));
            }
            return start + (end - start) * parameter;
        }

        public override string ToString() => start + " - " + end;
    }

    /// <summary>A rigid transform: a rotation basis and an origin.</summary>
    public class Transform
    {
        private Transform(XYZ basisX, XYZ basisY, XYZ basisZ, XYZ origin)
        {
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
            Origin = origin;
        }

        public static Transform Identity => new Transform(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, XYZ.Zero);

        internal static Transform CreateBasis(XYZ basisX, XYZ basisY, XYZ basisZ, XYZ origin) => new Transform(basisX, basisY, basisZ, origin);

        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ Origin { get; set; }

        /// <summary>A transform of its own with the same basis and origin, which a change of this one leaves alone.</summary>
        internal Transform Copy() => new Transform(BasisX, BasisY, BasisZ, Origin);

        /// <summary>The rotation by <paramref name="angle"/> radians about the axis through <paramref name="origin"/> along <paramref name="axis"/>.</summary>
        public static Transform CreateRotationAtPoint(XYZ axis, double angle, XYZ origin)
        {
            XYZ k = axis.Normalize();
            double cos = Math.Cos(angle), sin = Math.Sin(angle);
            // Rodrigues' formula applied to the three unit vectors.
            Func<XYZ, XYZ> rotate = v => v * cos + k.CrossProduct(v) * sin + k * (k.DotProduct(v) * (1 - cos));
            XYZ x = rotate(XYZ.BasisX), y = rotate(XYZ.BasisY), z = rotate(XYZ.BasisZ);
            return new Transform(x, y, z, origin - (x * origin.X + y * origin.Y + z * origin.Z));
        }

        /// <summary>The transform that undoes this one.</summary>
        public Transform Inverse
        {
            get
            {
                // The rows of the inverted basis are the cross products of the other two columns, over the determinant.
                XYZ r0 = BasisY.CrossProduct(BasisZ), r1 = BasisZ.CrossProduct(BasisX), r2 = BasisX.CrossProduct(BasisY);
                double determinant = BasisX.DotProduct(r0);
                if (Math.Abs(determinant) < 1e-12)
                {
                    throw new InvalidOperationException("The transform cannot be inverted.");
                }
                r0 = r0 * (1 / determinant);
                r1 = r1 * (1 / determinant);
                r2 = r2 * (1 / determinant);
                var basis = new Transform(new XYZ(r0.X, r1.X, r2.X), new XYZ(r0.Y, r1.Y, r2.Y), new XYZ(r0.Z, r1.Z, r2.Z), XYZ.Zero);
                return new Transform(basis.BasisX, basis.BasisY, basis.BasisZ, basis.OfVector(Origin) * -1);
            }
        }

        public XYZ OfVector(XYZ v) => BasisX * v.X + BasisY * v.Y + BasisZ * v.Z;

        public XYZ OfPoint(XYZ p) => Origin + OfVector(p);
    }

    /// <summary>
    /// A box whose edges run along the axes of its transform: Min and Max are its corners in the transform's own
    /// coordinates (a view's crop or section box: X to the right, Y up, Z towards the viewer).
    /// </summary>
    public class BoundingBoxXYZ
    {
        private Transform transform = Transform.Identity;

        public XYZ Min { get; set; } = XYZ.Zero;
        public XYZ Max { get; set; } = XYZ.Zero;

        /// <summary>The box's own axes and origin in model space; the identity by default.</summary>
        public Transform Transform
        {
            get => transform;
            set => transform = value ?? throw new ArgumentNullException(nameof(value));
        }

        /// <summary>A box of its own with the same corners and a copy of the transform.</summary>
        internal BoundingBoxXYZ Copy() => new BoundingBoxXYZ { Min = Min, Max = Max, Transform = transform.Copy() };

        /// <summary>The box's eight corners in model space.</summary>
        internal IEnumerable<XYZ> Corners()
        {
            foreach (double x in new[] { Min.X, Max.X })
            {
                foreach (double y in new[] { Min.Y, Max.Y })
                {
                    foreach (double z in new[] { Min.Z, Max.Z })
                    {
                        yield return transform.OfPoint(new XYZ(x, y, z));
                    }
                }
            }
        }
    }

    /// <summary>A point of geometry.</summary>
    public class Point : GeometryObject
    {
        private Point(XYZ coord) { Coord = coord; }

        /// <summary>A free point, which refers to no element, as in the host.</summary>
        public static Point Create(XYZ coord) => new Point(coord);

        public XYZ Coord { get; }

        /// <summary>The element geometry that the point belongs to: none, since the stand-in's geometry takes no references.</summary>
        public Reference Reference { get; }
    }
}
