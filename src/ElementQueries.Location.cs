using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>The element's point, or the first point of its curve; null when it has neither.</summary>
        internal static XYZ GetCurveFirstPoint(Element element) =>
            element.Location is LocationPoint point ? point.Point : (element.Location as LocationCurve)?.Curve.GetEndPoint(0);

        /// <summary>Whether <paramref name="text"/> reads as true or false, and which.</summary>
        internal static bool TryParseBoolean(string text, out bool value) => bool.TryParse(text, out value);
    }
}
