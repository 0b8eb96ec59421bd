using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>Selects the model's elements that match records.</summary>
    internal static class ElementSelector
    {
        /// <summary>
        /// Selects in <paramref name="document"/> (the active document when null) the elements that <paramref name="filter"/>
        /// passes (all when null) whose parameter named by one of <paramref name="parameterNames"/> holds a record's number.
        /// </summary>
        internal static void Select(IEnumerable<PointRecord> records, UIDocument document, Func<Element, bool> filter, string[] parameterNames)
        {
            document = document ?? AddinContext.ActiveUiDocument;
            var numbers = new HashSet<string>(records.Select(record => record.Number).Where(number => !string.IsNullOrEmpty(number)));
            var collector = new FilteredElementCollector(document.Document).WhereElementIsNotElementType();
            List<ElementId> ids = collector.Where(element => filter == null || filter(element))
                .Where(element => parameterNames.Any(name => numbers.Contains(element.LookupParameter(name)?.AsString())))
                .Select(element => element.Id)
                .ToList();
            document.Selection.SetElementIds(ids);
        }
    }
}
