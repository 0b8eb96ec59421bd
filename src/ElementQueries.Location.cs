using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>The element's point, or the first point of its curve; null when it has neither.</summary>
        internal static XYZ GetCurveFirstPoint(Element element) =>
            element.Location is LocationPoint point ? point.Point : (element.Location as LocationCurve)?.Curve.GetEndPoint(0);

        /// <summary>The level of <paramref name="element"/>; null when it has none.</summary>
        internal static Level GetLevel(Element element) => element?.Document.GetElement(element.LevelId) as Level;

        /// <summary>The elevation of <paramref name="plane"/> straight above or below <paramref name="point"/>.</summary>
        internal static double GetElevationOnPlane(Plane plane, XYZ point) =>
            plane.Origin.Z - (plane.Normal.X * (point.X - plane.Origin.X) + plane.Normal.Y * (point.Y - plane.Origin.Y)) / plane.Normal.Z;

        /// <summary>The geometry record of a linked model's instance, which maps the link's coordinates into the document's; null for another element.</summary>
        internal static ProviderSlotRecord GetTransformRecord(Element element, View view, bool useInstanceGeometry) =>
            element is RevitLinkInstance ? new ElementGeometry(element, view) : null;

        /// <summary>Whether <paramref name="text"/> reads as true or false, and which.</summary>
        internal static bool TryParseBoolean(string text, out bool value) => bool.TryParse(text, out value);
    }
}
