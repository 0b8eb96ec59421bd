// Stand-in for the host's API (Autodesk.Revit.DB views): a view's type and its right, up and view
// directions, read from the model file (plan directions when the file names none).
namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a view.</summary>
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        DraftingView = 10,
        Legend = 11,
        EngineeringPlan = 115,
        AreaPlan = 116,
        Section = 117,
        Detail = 118
    }

    /// <summary>A view of the model.</summary>
    public class View : Element
    {
        public ViewType ViewType { get; private set; }
        public XYZ RightDirection { get; private set; }
        public XYZ UpDirection { get; private set; }
        public XYZ ViewDirection { get; private set; }

        internal override void ReadAttributes(System.Func<string, string> attribute)
        {
            ViewType = (ViewType)System.Enum.Parse(typeof(ViewType), attribute(nameof(ViewType)) ?? nameof(ViewType.FloorPlan));
            RightDirection = ModelXml.ToXYZ(attribute("Right")) ?? XYZ.BasisX;
            UpDirection = ModelXml.ToXYZ(attribute("Up")) ?? XYZ.BasisY;
            ViewDirection = ModelXml.ToXYZ(attribute(nameof(ViewDirection))) ?? XYZ.BasisZ;
        }

        internal override void WriteAttributes(System.Action<string, object> attribute)
        {
            attribute(nameof(ViewType), ViewType);
            attribute("Right", ModelXml.ToText(RightDirection));
            attribute("Up", ModelXml.ToText(UpDirection));
            attribute(nameof(ViewDirection), ModelXml.ToText(ViewDirection));
        }
    }

    /// <summary>A plan view.</summary>
    public class ViewPlan : View
    {
    }
}
