// Stand-in for the host's API (Autodesk.Revit.DB walls and floors): the elements that host others, read from the
// model file by class name. A wall stands along its location line (the model file's <Line .../>), its body the box
// from the line's elevation up by its Height and its Width wide, centred on the line; a floor's body is the box
// between the model file's Min and Max ("x,y,z"). Both give that box as their solid (Surfaces.cs) and as their
// bounding box. Wall types, wall foundations and face walls only carry what the add-in reads of them.
using System;

namespace Autodesk.Revit.DB
{
    /// <summary>A straight wall along its location line (model file attributes Width and Height, in feet; Height 10 when absent).</summary>
    public class Wall : Element
    {
        private double width;
        private double height = 10;

        /// <summary>The wall's thickness, in feet.</summary>
        public double Width => width;

        /// <summary>
        /// The box along the wall's line: X along the line (level), Y across it, Z up from the line's lower end; from
        /// the start to the end, half the width either side, and up by the height. Null when the wall has no line.
        /// </summary>
        internal override BoundingBoxXYZ Body
        {
            get
            {
                if (!(Location is LocationCurve location))
                {
                    return null;
                }
                XYZ start = location.Curve.GetEndPoint(0), end = location.Curve.GetEndPoint(1);
                var along = new XYZ(end.X - start.X, end.Y - start.Y, 0);
                double length = along.GetLength();
                XYZ basisX = length < 1e-9 ? XYZ.BasisX : along.Normalize();
                XYZ origin = new XYZ(start.X, start.Y, Math.Min(start.Z, end.Z));
                return new BoundingBoxXYZ
                {
                    Min = new XYZ(0, -width / 2, 0),
                    Max = new XYZ(length, width / 2, height),
                    Transform = Transform.CreateBasis(basisX, XYZ.BasisZ.CrossProduct(basisX), XYZ.BasisZ, origin)
                };
            }
        }

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            width = ModelXml.ToDouble(attribute(nameof(Width)));
            height = attribute("Height") == null ? 10 : ModelXml.ToDouble(attribute("Height"));
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute(nameof(Width), width);
            attribute("Height", height);
        }
    }

    /// <summary>A type of walls (model file attribute Width, in feet).</summary>
    public class WallType : Element
    {
        /// <summary>The thickness of the type's walls, in feet.</summary>
        public double Width { get; internal set; }

        internal override bool IsElementType => true;

        internal override void ReadAttributes(Func<string, string> attribute) => Width = ModelXml.ToDouble(attribute(nameof(Width)));

        internal override void WriteAttributes(Action<string, object> attribute) => attribute(nameof(Width), Width);
    }

    /// <summary>A wall's foundation; what the add-in reads of it are its parameters.</summary>
    public class WallFoundation : Element
    {
    }

    /// <summary>A wall made on a face of a mass, of a wall type (the model file's Type, the type's id).</summary>
    public class FaceWall : Element
    {
        private ElementId typeId = ElementId.InvalidElementId;

        internal override ElementId TypeId => typeId;

        internal override void ReadAttributes(Func<string, string> attribute) => typeId = new ElementId(int.Parse(attribute("Type") ?? "-1"));

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            if (typeId.IntegerValue >= 0)
            {
                attribute("Type", typeId.IntegerValue);
            }
        }
    }

    /// <summary>A floor: the box between the model file's Min and Max ("x,y,z"); its thickness is its Thickness parameter.</summary>
    public class Floor : Element
    {
        private XYZ min;
        private XYZ max;

        /// <summary>The floor's box in model axes; null when the model file gives no Min and Max.</summary>
        internal override BoundingBoxXYZ Body => min == null || max == null ? null : new BoundingBoxXYZ { Min = min, Max = max };

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            XYZ a = ModelXml.ToXYZ(attribute("Min")), b = ModelXml.ToXYZ(attribute("Max"));
            if (a != null && b != null)
            {
                min = new XYZ(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Min(a.Z, b.Z));
                max = new XYZ(Math.Max(a.X, b.X), Math.Max(a.Y, b.Y), Math.Max(a.Z, b.Z));
            }
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            if (min != null && max != null)
            {
                attribute("Min", ModelXml.ToText(min));
                attribute("Max", ModelXml.ToText(max));
            }
        }
    }
}
