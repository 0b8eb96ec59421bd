using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace __Revit_API_Wrapper.Core.Extension
{
    /// <summary>Short forms of the host's queries that the level reassignment reads with.</summary>
    internal static class ElementExtensions
    {
        /// <summary>The built-in parameter <paramref name="parameter"/> of <paramref name="element"/>; null when it has none.</summary>
        internal static Parameter GetParameter(this Element element, BuiltInParameter parameter) => element.get_Parameter(parameter);

        /// <summary>Whether <paramref name="category"/> is one of <paramref name="clientCategories"/>.</summary>
        internal static bool IsClientCategory(this BuiltInCategory category, BuiltInCategory[] clientCategories) => clientCategories.Contains(category);

        /// <summary>The elements of class <typeparamref name="T"/> of <paramref name="document"/>.</summary>
        internal static IEnumerable<T> GetElementsOfType<T>(this Document document) where T : Element =>
            new FilteredElementCollector(document).OfClass(typeof(T)).Cast<T>();

        /// <summary>The entry of <paramref name="level"/> among <paramref name="levels"/>.</summary>
        internal static (Level Level, double Elevation) GetElementByElevation(this IEnumerable<(Level Level, double Elevation)> levels, Level level) =>
            levels.First(entry => entry.Level.Id == level.Id);

        /// <summary>The element <paramref name="id"/> of the active document, as <typeparamref name="T"/>.</summary>
        internal static T ToElement<T>(this ElementId id) where T : Element => alleBex.ActiveDocumentProvider.Get().GetElement(id) as T;
    }
}
