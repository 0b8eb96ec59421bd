// Stand-in for the host's API (Autodesk.Revit.DB view family types): the types of views, each of one view
// family, read from the model file (ViewFamily="Section"); the document's default type of a group, which in the
// stand-in is the first type of the group's family (the host keeps a chosen default per group); and the unique
// names that new views take.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The family of a view type, which says what kind of view it makes (the host's values).</summary>
    public enum ViewFamily
    {
        Invalid = 101,
        ThreeDimensional = 102,
        Walkthrough = 103,
        ImageView = 104,
        Schedule = 105,
        CostReport = 106,
        Sheet = 107,
        Drafting = 108,
        FloorPlan = 109,
        AreaPlan = 110,
        CeilingPlan = 111,
        Section = 112,
        Detail = 113,
        Elevation = 114,
        LoadsReport = 115,
        PressureLossReport = 116,
        Legend = 117,
        PanelSchedule = 118,
        GraphicalColumnSchedule = 119,
        StructuralPlan = 120,
        SystemsAnalysisReport = 121
    }

    /// <summary>The groups of element types that have a default type in a document (the view groups only).</summary>
    public enum ElementTypeGroup
    {
        ViewType3D,
        ViewTypeSchedule,
        ViewTypeSection,
        ViewTypeDetailView,
        ViewTypeElevation,
        ViewTypeFloorPlan,
        ViewTypeCeilingPlan,
        ViewTypeAreaPlan,
        ViewTypeStructuralPlan,
        ViewTypeDrafting,
        ViewTypeLegend,
        ViewTypeSheet
    }

    /// <summary>A type of views of one view family (the model file's ViewFamily attribute).</summary>
    public class ViewFamilyType : Element
    {
        internal ViewFamilyType() { }

        public ViewFamily ViewFamily { get; private set; } = ViewFamily.Invalid;

        internal override bool IsElementType => true;

        /// <summary>Deleting a view type deletes the views of that type, as in the host.</summary>
        internal override bool Owns(Element other) => other is View view && view.ViewFamilyTypeId == Id;

        /// <summary>The view family whose types a view of the kind <paramref name="viewType"/> takes.</summary>
        internal static ViewFamily FamilyOf(ViewType viewType)
        {
            switch (viewType)
            {
                case ViewType.FloorPlan: return ViewFamily.FloorPlan;
                case ViewType.CeilingPlan: return ViewFamily.CeilingPlan;
                case ViewType.Elevation: return ViewFamily.Elevation;
                case ViewType.ThreeD: return ViewFamily.ThreeDimensional;
                case ViewType.Schedule: return ViewFamily.Schedule;
                case ViewType.DrawingSheet: return ViewFamily.Sheet;
                case ViewType.DraftingView: return ViewFamily.Drafting;
                case ViewType.Legend: return ViewFamily.Legend;
                case ViewType.EngineeringPlan: return ViewFamily.StructuralPlan;
                case ViewType.AreaPlan: return ViewFamily.AreaPlan;
                case ViewType.Section: return ViewFamily.Section;
                case ViewType.Detail: return ViewFamily.Detail;
                default: return ViewFamily.Invalid;
            }
        }

        /// <summary>The view family of the types of <paramref name="group"/>.</summary>
        internal static ViewFamily FamilyOf(ElementTypeGroup group)
        {
            switch (group)
            {
                case ElementTypeGroup.ViewType3D: return ViewFamily.ThreeDimensional;
                case ElementTypeGroup.ViewTypeSchedule: return ViewFamily.Schedule;
                case ElementTypeGroup.ViewTypeSection: return ViewFamily.Section;
                case ElementTypeGroup.ViewTypeDetailView: return ViewFamily.Detail;
                case ElementTypeGroup.ViewTypeElevation: return ViewFamily.Elevation;
                case ElementTypeGroup.ViewTypeFloorPlan: return ViewFamily.FloorPlan;
                case ElementTypeGroup.ViewTypeCeilingPlan: return ViewFamily.CeilingPlan;
                case ElementTypeGroup.ViewTypeAreaPlan: return ViewFamily.AreaPlan;
                case ElementTypeGroup.ViewTypeStructuralPlan: return ViewFamily.StructuralPlan;
                case ElementTypeGroup.ViewTypeDrafting: return ViewFamily.Drafting;
                case ElementTypeGroup.ViewTypeLegend: return ViewFamily.Legend;
                case ElementTypeGroup.ViewTypeSheet: return ViewFamily.Sheet;
                default: return ViewFamily.Invalid;
            }
        }

        internal override void ReadAttributes(Func<string, string> attribute) =>
            ViewFamily = (ViewFamily)Enum.Parse(typeof(ViewFamily), attribute(nameof(ViewFamily)) ?? nameof(ViewFamily.Invalid));

        internal override void WriteAttributes(Action<string, object> attribute) => attribute(nameof(ViewFamily), ViewFamily);
    }

    public partial class Document
    {
        /// <summary>
        /// The id of the default type of <paramref name="defaultTypeId"/>: the first view family type (by id) of the
        /// group's view family; InvalidElementId when the document has none.
        /// </summary>
        public ElementId GetDefaultElementTypeId(ElementTypeGroup defaultTypeId) => DefaultViewFamilyType(ViewFamilyType.FamilyOf(defaultTypeId));

        /// <summary>The id of the first view family type of <paramref name="family"/>; InvalidElementId when there is none.</summary>
        internal ElementId DefaultViewFamilyType(ViewFamily family) =>
            Elements.OfType<ViewFamilyType>().FirstOrDefault(t => t.ViewFamily == family)?.Id ?? ElementId.InvalidElementId;

        /// <summary>
        /// A view name that no view of the document (sheets aside) has: <paramref name="baseName"/> itself when it is
        /// free and not <paramref name="numbered"/>, else "BASE N" with the first N that is free.
        /// </summary>
        internal string UniqueViewName(string baseName, bool numbered)
        {
            var taken = new HashSet<string>(Elements.OfType<View>().Where(v => !(v is ViewSheet) && v.Name != null).Select(v => v.Name));
            if (!numbered && !taken.Contains(baseName))
            {
                return baseName;
            }
            return Enumerable.Range(1, taken.Count + 1).Select(n => baseName + " " + n).First(name => !taken.Contains(name));
        }
    }
}
