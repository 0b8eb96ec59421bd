using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.AssignLevel;

namespace alleBex
{
    /// <summary>
    /// Gives each selected element (or, with nothing selected, each picked one) the highest level at or below its
    /// height, and the offset that keeps the height, in one transaction.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class AssignLevelCommand : ExternalCommandBase
    {
        protected override string ButtonText => "Assign Level";

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument document = commandData.Application.ActiveUIDocument;
            IEnumerable<Element> chosen = document.Selection.GetElementIds().Select(document.Document.GetElement).ToList();
            if (!chosen.Any() && !ElementIteratorHelper.SelectElements(new ElementPredicateFilter(new System.Predicate<Element>[] { HasLevel }), document, false, ButtonText, out chosen, null, false))
            {
                return Result.Cancelled;
            }
            ElementQueries.RunInTransaction(document.Document, ButtonText, () =>
            {
                foreach (Element element in chosen.Where(HasLevel))
                {
                    new ElementLevelOffset(element).UpdateData(AssignLevelSelectionOptions.OffsetFromLevel);
                }
            });
            return Result.Succeeded;
        }

        /// <summary>Whether <paramref name="element"/> stands on a level at an elevation from it, which its reassignment rewrites.</summary>
        private static bool HasLevel(Element element) =>
            element.Category != null && element.get_Parameter(BuiltInParameter.FAMILY_LEVEL_PARAM) != null && element.get_Parameter(BuiltInParameter.INSTANCE_ELEVATION_PARAM) != null;
    }
}
