using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    /// <summary>
    /// Lets a pick take the elements that pass all of its predicates (or any of them), outside its excluded
    /// categories; its predicates and categories can be added to after it is made.
    /// </summary>
    internal class ElementPredicateList : ISelectionFilter
    {
        internal ElementPredicateList(Predicate<Element>[] predicates) { Predicates = predicates.ToList(); }

        internal List<Predicate<Element>> Predicates { get; }

        /// <summary>Whether an element must pass all the predicates, not only one.</summary>
        internal bool MatchAll { get; set; }

        /// <summary>The categories whose elements no pick takes; null for none.</summary>
        internal List<BuiltInCategory> ExcludedCategories { get; set; }

        public bool AllowElement(Element elem) =>
            (ExcludedCategories == null || !ExcludedCategories.Contains(ElementQueries.GetCategory(elem)))
            && (MatchAll ? Predicates.All(p => p(elem)) : Predicates.Any(p => p(elem)));

        public bool AllowReference(Reference reference, XYZ position) => false;
    }
}
