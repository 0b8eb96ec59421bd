using Autodesk.Revit.DB;

namespace alleBex
{
    static partial class ElementExtensions
    {
        /// <summary>Whether <paramref name="element"/> is a straight run: a run along a line.</summary>
        internal static bool IsSupportedSegment(Element element) => element is MEPCurve && element.Location is LocationCurve location && location.Curve is Line;
    }
}
