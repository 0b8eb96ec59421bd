using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex.Materials.Revit
{
    /// <summary>What a design sync reads of a document's elements.</summary>
    internal static class DesignSyncElementData
    {
        /// <summary>The names of the values that each element's data holds: its parameters of these names.</summary>
        private static readonly string[] Keys = { "Description", "Length", "SubCategory", "UOM", "Area", "Drawing", "Floor", "Kit", "Phase", "System" };

        /// <summary>
        /// The data of the elements of the building system <paramref name="buildingSystemExtension"/> (a category's
        /// name), or only of <paramref name="elementIds"/> among them, by the elements' unique ids: the values of their
        /// parameters of the design sync's names ("" for one they lack) and their category.
        /// </summary>
        internal static Dictionary<string, Dictionary<string, string>> GetDesignSyncElementData(this Document document, string buildingSystemExtension, ICollection<ElementId> elementIds) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => e.Category?.Name == buildingSystemExtension && (elementIds == null || elementIds.Contains(e.Id)))
                .ToDictionary(e => e.UniqueId, e => Keys.Select(k => (Key: k, Value: e.LookupParameter(k)?.AsValueString() ?? ""))
                    .Append((Key: "Category", Value: e.Category.Name)).ToDictionary(p => p.Key, p => p.Value));
    }
}
