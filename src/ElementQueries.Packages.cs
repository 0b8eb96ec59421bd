using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using Talnelia.Autodesk.Revit.PublicDefinitions;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>Whether the element <paramref name="id"/> is left out of packages: the invalid id.</summary>
        internal static bool IsExcluded(ElementId id) => id == null || id == ElementId.InvalidElementId;

        /// <summary>Whether <paramref name="id"/> names an element.</summary>
        internal static bool IsValid(ElementId id) => !IsExcluded(id);

        /// <summary>The members of <paramref name="assembly"/>.</summary>
        internal static IEnumerable<Element> GetMemberElements(AssemblyInstance assembly) =>
            assembly.GetMemberIds().Select(assembly.Document.GetElement).Where(e => e != null).ToList();

        /// <summary>Brings the document up to date after changes.</summary>
        internal static void Refresh(Document document) => RunInTransaction(document, "Regenerate", document.Regenerate);

        /// <summary>Empties <paramref name="selection"/>.</summary>
        internal static void ClearSelection(Selection selection) => selection.SetElementIds(new List<ElementId>());

        /// <summary>The ids of <paramref name="elements"/>.</summary>
        internal static IEnumerable<ElementId> GetIds(IEnumerable<Element> elements) => elements.Select(e => e.Id);

        /// <summary>The title block on <paramref name="sheet"/>.</summary>
        internal static Element GetSheetInstance(ViewSheet sheet) =>
            new FilteredElementCollector(sheet.Document).OfClass(typeof(FamilyInstance)).FirstOrDefault(e => e.OwnerViewId == sheet.Id);

        /// <summary>The title block type of <paramref name="sheet"/>; null when it has none.</summary>
        internal static Element GetSheetValue(ViewSheet sheet) => (GetSheetInstance(sheet) as FamilyInstance)?.Symbol;

        /// <summary>
        /// The value of the parameter <paramref name="name"/> on the first of <paramref name="elements"/> that has it
        /// (a blank one counts only with <paramref name="allowBlank"/>); else <paramref name="defaultValue"/>, or
        /// with none the name itself, which then stands for its own value.
        /// </summary>
        internal static string GetParameterValue(IEnumerable<Element> elements, string name, string defaultValue, ParameterScope scope, bool allowBlank) =>
            elements.Select(e => e.LookupParameter(name)).Where(p => p != null && p.HasValue)
                .Select(p => p.StorageType == StorageType.String ? p.AsString() : p.AsValueString())
                .FirstOrDefault(v => allowBlank || !string.IsNullOrWhiteSpace(v)) ?? defaultValue ?? name;

        /// <summary><paramref name="value"/>, or <paramref name="defaultValue"/> when it is null or empty.</summary>
        internal static string ValueOrDefault(string value, string defaultValue) => string.IsNullOrEmpty(value) ? defaultValue : value;
    }
}
