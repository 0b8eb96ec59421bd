// The obfuscator's helpers of the run alignment: each stands for one call, constructor or property access.
using Autodesk.Revit.DB;
using alleBex.Core.Revit.RunAlignment;

namespace alleBex
{
    internal static class SingletonHolder021
    {
        internal static AlignmentAndSpacingPreferences Invoke(Document document) => AlignmentAndSpacingPreferences.Load();
    }

    internal static class ShouldAlignReader
    {
        internal static bool Invoke(AlignmentAndSpacingPreferences preferences) => preferences.IncludeInsulation;
    }

    internal static class InstanceHolder375
    {
        internal static bool Invoke(AlignmentAndSpacingPreferences preferences) => preferences.RunElevationAlignment;
    }

    internal static class RunAlignmentReader
    {
        internal static bool Invoke(AlignmentAndSpacingPreferences preferences) => preferences.RunHorizontalSpacing;
    }

    internal static class GingkoHolder
    {
        internal static AlignmentBasis Invoke(AlignmentAndSpacingPreferences preferences) => preferences.AlignmentBasis;
    }

    internal static class SingletonHolder49
    {
        internal static AlignmentType Invoke(AlignmentAndSpacingPreferences preferences) => preferences.ElevationAlignmentType;
    }

    internal static class InstanceHolder1084
    {
        internal static double Invoke(AlignmentAndSpacingPreferences preferences) => preferences.OffsetValue;
    }

    internal static class Anchor127
    {
        internal static int Invoke(AlignmentAndSpacingPreferences preferences) => preferences.SelectedReferencePlaneElementId;
    }

    internal static class ReferencePlaneIdWriter
    {
        internal static void Invoke(AlignmentAndSpacingPreferences preferences, int id) => preferences.SelectedReferencePlaneElementId = id;
    }

    internal static class DefaultHolder25
    {
        internal static bool Call() => RunAlignmentCommandBase.ContinuouslyAlign;
    }

    internal static class SingletonHolder1023
    {
        internal static ElementId Call() => ElementId.InvalidElementId;
    }

    internal static class DefaultHolder10
    {
        internal static ElementId Call(int id) => new ElementId(id);
    }

    internal static class ItemPointReader
    {
        internal static XYZ Invoke(NestedItemContainer.Item item) => item.Point;
    }

    internal static class SelfInstanceHolder13
    {
        internal static ElementId Invoke(NestedItemContainer.Item item) => item.Id;
    }

    internal static class Wren
    {
        internal static Plane Invoke(ReferencePlane plane) => plane.GetPlane();
    }
}
