// Stand-in for the host's API (Autodesk.Revit.DB elements): elements of an in-memory model with their
// category, level, location, parameters, owner view, assembly and pin, an element's type and its change, the
// turning of an element about an axis (ElementTransformUtils), and the box around an element: a wall's or a floor's
// is its body's (Hosts.cs), another element's is its location's, half a foot every way (it has no solid).
// Every change goes through Document.Changing, so that it needs an open transaction and can be rolled back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The id of an element in its document.</summary>
    public class ElementId : IEquatable<ElementId>
    {
        public ElementId(int id) { IntegerValue = id; }

        public static ElementId InvalidElementId => new ElementId(-1);

        public int IntegerValue { get; }

        public bool Equals(ElementId other) => other is object && other.IntegerValue == IntegerValue;
        public override bool Equals(object obj) => Equals(obj as ElementId);
        public override int GetHashCode() => IntegerValue;
        public static bool operator ==(ElementId a, ElementId b) => a is null ? b is null : a.Equals(b);
        public static bool operator !=(ElementId a, ElementId b) => !(a == b);
        public override string ToString() => IntegerValue.ToString();
    }

    /// <summary>A reference to an element, as a pick or a placement gives it (the stand-in refers to no part of its geometry).</summary>
    public class Reference
    {
        public Reference(Element element) { ElementId = element.Id; }

        public ElementId ElementId { get; }

        /// <summary>Where the pick met the element (a pick of a point on it), else null.</summary>
        public XYZ GlobalPoint { get; internal set; }
    }

    /// <summary>A category of elements, found in its document by name.</summary>
    public partial class Category
    {
        internal Category(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; }
        public string Name { get; }

        /// <summary>Whether parameters may be bound to the category's elements; every category of the stand-in is one of model elements, which may.</summary>
        public bool AllowsBoundParameters => true;
    }

    /// <summary>An element of the model.</summary>
    public partial class Element
    {
        private string name;
        private Location location;
        private bool pinned;
        private ElementId levelId = ElementId.InvalidElementId;

        public ElementId Id { get; internal set; }

        /// <summary>The element's id that stays the same across sessions: in the stand-in, its id as text.</summary>
        public string UniqueId => Id.IntegerValue.ToString(System.Globalization.CultureInfo.InvariantCulture);

        public Document Document { get; internal set; }
        public Category Category { get; internal set; }
        /// <summary>The element's level: as in the host, one value with its Level parameter where it has one.</summary>
        public ElementId LevelId
        {
            get => get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM) is Parameter level && level.StorageType == StorageType.ElementId ? level.AsElementId() : levelId;
            internal set => levelId = value;
        }

        public IList<Parameter> Parameters { get; } = new List<Parameter>();

        /// <summary>The view that the element belongs to (a sheet's title block, say); InvalidElementId for a model element.</summary>
        public ElementId OwnerViewId { get; internal set; } = ElementId.InvalidElementId;

        /// <summary>The assembly that the element is a member of; InvalidElementId when it is in none.</summary>
        public ElementId AssemblyInstanceId => Document?.AssemblyOf(Id)?.Id ?? ElementId.InvalidElementId;

        /// <summary>The connectors that the model file declares (Connectors.cs); reached through MEPModel or MEPCurve, as in the host.</summary>
        internal List<Connector> ConnectorList { get; } = new List<Connector>();

        /// <summary>The class that the model file names, kept for classes that the stand-in does not model.</summary>
        public string ModelClassName { get; internal set; }

        public virtual string Name
        {
            get => name;
            set
            {
                string old = name;
                Document?.Changing(() => name = old);
                name = value;
            }
        }

        /// <summary>
        /// Whether the element is pinned in place (the model file's Pinned="true"); setting it needs an open
        /// transaction, and an element type cannot be pinned.
        /// </summary>
        public bool Pinned
        {
            get => pinned;
            set
            {
                if (value && IsElementType)
                {
                    throw new Autodesk.Revit.Exceptions.InvalidOperationException("An element type cannot be pinned.");
                }
                bool old = pinned;
                Document?.Changing(() => pinned = old);
                pinned = value;
            }
        }

        public Location Location
        {
            get => location;
            internal set => location = value;
        }

        /// <summary>
        /// The box around the element in model axes: a wall's or a floor's around its body; another element's around
        /// its location (a point, or a curve's ends), an assembly's around its members', each taken as half a foot every
        /// way, as such an element has no solid; null when it has neither. The view is not looked at.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            BoundingBoxXYZ body = Body;
            List<XYZ> points = body == null ? LocationPoints().ToList() : body.Corners().ToList();
            if (points.Count == 0)
            {
                return null;
            }
            double pad = body == null ? 0.5 : 0;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(points.Min(p => p.X) - pad, points.Min(p => p.Y) - pad, points.Min(p => p.Z) - pad),
                Max = new XYZ(points.Max(p => p.X) + pad, points.Max(p => p.Y) + pad, points.Max(p => p.Z) + pad)
            };
        }

        /// <summary>
        /// The element's solid body as a box (its Min and Max in the box's own axes, which its Transform places in the
        /// model); null for an element without one (only walls and floors have one).
        /// </summary>
        internal virtual BoundingBoxXYZ Body => null;

        /// <summary>The points of the element's location.</summary>
        internal virtual IEnumerable<XYZ> LocationPoints() =>
            Location is LocationPoint point ? new[] { point.Point }
            : Location is LocationCurve curve ? new[] { curve.Curve.GetEndPoint(0), curve.Curve.GetEndPoint(1) }
            : Enumerable.Empty<XYZ>();

        /// <summary>False once the element is no longer in its document (deleted, or its creation rolled back).</summary>
        public bool IsValidObject => Document != null && Document.GetElement(Id) == this;

        public Parameter LookupParameter(string parameterName) => Parameters.FirstOrDefault(p => p.Definition.Name == parameterName);

        /// <summary>The built-in parameter <paramref name="parameterId"/>: the parameter of its name; null when the element has none.</summary>
        public Parameter get_Parameter(BuiltInParameter parameterId) => BuiltInParameters.NameOf(parameterId) is string name ? LookupParameter(name) : null;

        /// <summary>The parameter of <paramref name="definition"/>'s name; null when the element has none.</summary>
        public Parameter get_Parameter(Definition definition) => LookupParameter(definition.Name);

        /// <summary>The id of the element's type (a family instance's symbol, a view's view family type); InvalidElementId when it has none.</summary>
        public ElementId GetTypeId() => TypeId;

        /// <summary>
        /// Gives the element the type <paramref name="typeId"/>; needs an open transaction. Gives InvalidElementId, as the
        /// host does when no new element replaces this one (in the stand-in none ever does).
        /// </summary>
        public ElementId ChangeTypeId(ElementId typeId)
        {
            if (typeId == null)
            {
                throw new ArgumentNullException(nameof(typeId));
            }
            ChangeType(Document?.GetElement(typeId));
            return ElementId.InvalidElementId;
        }

        /// <summary>The element's type; only the classes with types have one.</summary>
        internal virtual ElementId TypeId => ElementId.InvalidElementId;

        /// <summary>Whether the element is a type of other elements, which WhereElementIsNotElementType leaves out.</summary>
        internal virtual bool IsElementType => false;

        /// <summary>Whether <paramref name="other"/> depends on this element, so that deleting this one deletes it too.</summary>
        internal virtual bool Owns(Element other) => false;

        /// <summary>Whether <paramref name="other"/> is a family instance hosted by this element, which goes when its host is deleted.</summary>
        internal bool Hosts(Element other) => other is FamilyInstance instance && instance.HostId == Id;

        /// <summary>Takes the type <paramref name="type"/> (null when the id names no element); only the classes with types can.</summary>
        internal virtual void ChangeType(Element type) => throw new InvalidOperationException("This Element cannot have type assigned.");

        /// <summary>Reads what this class adds to the model file's element attributes.</summary>
        internal virtual void ReadAttributes(Func<string, string> attribute) { }

        /// <summary>Writes what this class adds to the model file's element attributes.</summary>
        internal virtual void WriteAttributes(Action<string, object> attribute) { }
    }

    /// <summary>A level of the model.</summary>
    public class Level : Element
    {
        public double Elevation { get; internal set; }

        internal override void ReadAttributes(Func<string, string> attribute) => Elevation = ModelXml.ToDouble(attribute("Elevation"));

        internal override void WriteAttributes(Action<string, object> attribute) => attribute("Elevation", Elevation);
    }

    /// <summary>A named reference plane of the model, through the model file's Origin with its Normal ("x,y,z"; level when none is given).</summary>
    public class ReferencePlane : Element
    {
        private XYZ origin = XYZ.Zero;
        private XYZ normal = XYZ.BasisZ;

        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(normal, origin);

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            origin = ModelXml.ToXYZ(attribute("Origin")) ?? XYZ.Zero;
            normal = ModelXml.ToXYZ(attribute("Normal")) ?? XYZ.BasisZ;
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute("Origin", ModelXml.ToText(origin));
            attribute("Normal", ModelXml.ToText(normal));
        }
    }

    /// <summary>A work plane (the model file's Origin and Normal, as a reference plane's).</summary>
    public class SketchPlane : Element
    {
        private Plane plane = Plane.CreateByNormalAndOrigin(XYZ.BasisZ, XYZ.Zero);

        /// <summary>Makes a work plane; needs an open transaction.</summary>
        public static SketchPlane Create(Document document, Plane plane)
        {
            var sketchPlane = new SketchPlane { plane = plane };
            document.AddNew(sketchPlane);
            return sketchPlane;
        }

        public Plane GetPlane() => plane;

        internal override void ReadAttributes(Func<string, string> attribute) =>
            plane = Plane.CreateByNormalAndOrigin(ModelXml.ToXYZ(attribute("Normal")) ?? XYZ.BasisZ, ModelXml.ToXYZ(attribute("Origin")) ?? XYZ.Zero);

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute("Origin", ModelXml.ToText(plane.Origin));
            attribute("Normal", ModelXml.ToText(plane.Normal));
        }
    }

    /// <summary>Where an element stands.</summary>
    public abstract class Location
    {
        internal Element Owner { get; set; }

        /// <summary>Turns the element by <paramref name="angle"/> radians about <paramref name="axis"/>.</summary>
        public bool Rotate(Line axis, double angle)
        {
            Transform rotation = Transform.CreateRotationAtPoint(axis.Direction, angle, axis.GetEndPoint(0));
            Move(rotation);
            return true;
        }

        /// <summary>Moves the element by <paramref name="translation"/>.</summary>
        public bool Move(XYZ translation)
        {
            Move(Transform.CreateBasis(XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ, translation));
            return true;
        }

        internal abstract void Move(Transform transform);
    }

    /// <summary>A location at one point, with the element's orientation there.</summary>
    public class LocationPoint : Location
    {
        private XYZ point;
        private Transform orientation;

        internal LocationPoint(XYZ point, Transform orientation)
        {
            this.point = point;
            this.orientation = orientation;
        }

        /// <summary>The angle of the element about the Z axis, in radians.</summary>
        public double Rotation => Math.Atan2(orientation.BasisX.Y, orientation.BasisX.X);

        /// <summary>The element's own axes (the stand-in's record of how the element is turned).</summary>
        public Transform Orientation => orientation;

        public XYZ Point
        {
            get => point;
            set
            {
                XYZ old = point;
                Owner?.Document?.Changing(() => point = old);
                point = value;
            }
        }

        internal override void Move(Transform transform)
        {
            Transform old = orientation;
            Point = transform.OfPoint(point);
            Owner.Document.Changing(() => orientation = old);
            orientation = Transform.CreateBasis(transform.OfVector(old.BasisX), transform.OfVector(old.BasisY), transform.OfVector(old.BasisZ), XYZ.Zero);
        }
    }

    /// <summary>A location along a curve.</summary>
    public class LocationCurve : Location
    {
        private Curve curve;

        internal LocationCurve(Curve curve) { this.curve = curve; }

        public Curve Curve
        {
            get => curve;
            set
            {
                Curve old = curve;
                Owner?.Document?.Changing(() => curve = old);
                curve = value;
            }
        }

        internal override void Move(Transform transform) => Curve = Line.CreateBound(transform.OfPoint(curve.GetEndPoint(0)), transform.OfPoint(curve.GetEndPoint(1)));
    }

    /// <summary>Moves and turns elements.</summary>
    public static class ElementTransformUtils
    {
        /// <summary>
        /// Turns the element <paramref name="elementId"/> by <paramref name="angle"/> radians about <paramref name="axis"/>
        /// through its location; needs an open transaction. An element without a location cannot be turned.
        /// </summary>
        public static void RotateElement(Document document, ElementId elementId, Line axis, double angle)
        {
            Element element = document.GetElement(elementId) ?? throw new Autodesk.Revit.Exceptions.ArgumentException("The element does not exist in the document.", nameof(elementId));
            if (element.Location == null)
            {
                throw new Autodesk.Revit.Exceptions.ArgumentException("The element cannot be rotated.", nameof(elementId));
            }
            document.RequireTransaction();
            element.Location.Rotate(axis, angle);
        }
    }

    /// <summary>How a parameter stores its value.</summary>
    public enum StorageType
    {
        None,
        Integer,
        Double,
        String,
        ElementId
    }

    /// <summary>The name of a parameter.</summary>
    public class Definition
    {
        internal Definition(string name) { Name = name; }

        public string Name { get; }
    }

    /// <summary>The definition of a parameter of the document's own (every parameter in the stand-in): shown in the host's properties.</summary>
    public class InternalDefinition : Definition
    {
        private readonly Parameter parameter;

        internal InternalDefinition(string name, Parameter parameter) : base(name) { this.parameter = parameter; }

        public bool Visible => true;

        /// <summary>The id of the parameter (Parameter.Id).</summary>
        public ElementId Id => parameter.Id;
    }

    /// <summary>
    /// The host's built-in parameters that callers name, each standing for the parameter of its name in the host's
    /// properties. The numbers are the stand-in's own.
    /// </summary>
    public enum BuiltInParameter
    {
        INVALID = -1,
        FABRICATION_PART_LENGTH = -1001600,
        FAMILY_LEVEL_PARAM = -1001352,
        INSTANCE_ELEVATION_PARAM = -1001360,
        RBS_REFERENCE_INSULATION_THICKNESS = -1001601,
        FLOOR_ATTR_THICKNESS_PARAM = -1001602
    }

    /// <summary>The names under which the model file keeps the built-in parameters.</summary>
    internal static class BuiltInParameters
    {
        private static readonly Dictionary<BuiltInParameter, string> Names = new Dictionary<BuiltInParameter, string>
        {
            { BuiltInParameter.FAMILY_LEVEL_PARAM, "Level" },
            { BuiltInParameter.INSTANCE_ELEVATION_PARAM, "Elevation from Level" },
            { BuiltInParameter.FABRICATION_PART_LENGTH, "Length" },
            { BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS, "Insulation Thickness" },
            { BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM, "Thickness" }
        };

        internal static string NameOf(BuiltInParameter parameter) => Names.TryGetValue(parameter, out string name) ? name : null;
    }

    /// <summary>A parameter of an element, with its value.</summary>
    public class Parameter
    {
        private object value;

        internal Parameter(Element element, string name, StorageType storageType, object value, bool isReadOnly)
        {
            Element = element;
            Definition = new InternalDefinition(name, this);
            StorageType = storageType;
            this.value = value;
            IsReadOnly = isReadOnly;
        }

        public Element Element { get; }
        public Definition Definition { get; }

        /// <summary>The parameter's id: the id that the element's document gives the parameter's name.</summary>
        public ElementId Id => Element.Document?.ParameterIdOf(Definition.Name) ?? ElementId.InvalidElementId;
        public StorageType StorageType { get; }
        public bool IsReadOnly { get; }
        public bool HasValue => value != null;

        public string AsString() => value as string;
        public double AsDouble() => value is double d ? d : 0;
        public int AsInteger() => value is int i ? i : 0;
        public ElementId AsElementId() => value as ElementId ?? ElementId.InvalidElementId;
        public string AsValueString() => Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);

        public bool Set(string text) => StorageType == StorageType.String && Store(text);
        public bool Set(double number) => StorageType == StorageType.Double && Store(number);
        public bool Set(int number) => StorageType == StorageType.Integer && Store(number);
        public bool Set(ElementId id) => StorageType == StorageType.ElementId && Store(id);

        /// <summary>A copy of this parameter, with its value, on <paramref name="element"/>.</summary>
        internal Parameter CopyTo(Element element) => new Parameter(element, Definition.Name, StorageType, value, IsReadOnly);

        /// <summary>Takes the value of <paramref name="other"/>, even when read-only (a family reload overwriting a type's values).</summary>
        internal void Overwrite(Parameter other)
        {
            if (other.StorageType == StorageType)
            {
                Replace(other.value);
            }
        }

        private bool Store(object newValue) => !IsReadOnly && Replace(newValue);

        private bool Replace(object newValue)
        {
            object old = value;
            Element.Document?.Changing(() => value = old);
            value = newValue;
            return true;
        }
    }
}
