using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>The name of the family of <paramref name="instance"/>'s type; null when it has none.</summary>
        internal static string GetFamilyName(FamilyInstance instance) => instance.Symbol?.Family?.Name;
    }
}
