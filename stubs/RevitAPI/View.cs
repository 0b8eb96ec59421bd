// Stand-in for the host's API (Autodesk.Revit.DB views): a view's type and its right, up and view
// directions, read from the model file (plan directions when the file names none); the elements that a
// view owns; the elements that a view shows, less the ones that its temporary hide/isolate hides (held by the
// view in the session only, as in the host: no change of the model, not saved); and sheets with their numbers,
// on which a title block (a family instance) may stand. The stand-in draws nothing: a plan shows the model
// elements of its level, another model view all model elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The kind of a view.</summary>
    public enum ViewType
    {
        Undefined = 0,
        FloorPlan = 1,
        CeilingPlan = 2,
        Elevation = 3,
        ThreeD = 4,
        Schedule = 5,
        DrawingSheet = 6,
        DraftingView = 10,
        Legend = 11,
        EngineeringPlan = 115,
        AreaPlan = 116,
        Section = 117,
        Detail = 118
    }

    /// <summary>The temporary modes of a view, which change what it shows in the session only.</summary>
    public enum TemporaryViewMode
    {
        RevealHiddenElements = 0,
        TemporaryHideIsolate = 1,
        WorksharingDisplay = 2,
        RevealConstraints = 3,
        TemporaryViewProperties = 4
    }

    /// <summary>A view of the model.</summary>
    public class View : Element
    {
        private readonly HashSet<ElementId> temporarilyHidden = new HashSet<ElementId>();
        private bool hideIsolate;

        public ViewType ViewType { get; internal set; }
        public XYZ RightDirection { get; private set; } = XYZ.BasisX;
        public XYZ UpDirection { get; private set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; private set; } = XYZ.BasisZ;

        /// <summary>
        /// Hides temporarily every element that the view shows but <paramref name="elementIds"/> (with an isolated
        /// assembly's members and an isolated instance's nested instances); on top of a hide/isolate already on,
        /// it narrows what is shown. Needs no transaction: it is no change of the model.
        /// </summary>
        public void IsolateElementsTemporary(ICollection<ElementId> elementIds)
        {
            var kept = new HashSet<ElementId>(CheckIds(elementIds, nameof(elementIds)).SelectMany(id => WithParts(Document.GetElement(id))));
            temporarilyHidden.UnionWith(Document.Elements.Where(Shows).Select(e => e.Id).Where(id => !kept.Contains(id)));
            hideIsolate = true;
        }

        /// <summary>Hides <paramref name="elementIds"/> temporarily in the view; needs no transaction: it is no change of the model.</summary>
        public void HideElementsTemporary(ICollection<ElementId> elementIds)
        {
            temporarilyHidden.UnionWith(CheckIds(elementIds, nameof(elementIds)));
            hideIsolate = true;
        }

        /// <summary>Ends the temporary mode <paramref name="mode"/>; ending the hide/isolate shows again what it hid. The stand-in has no other mode on.</summary>
        public void DisableTemporaryViewMode(TemporaryViewMode mode)
        {
            if (mode == TemporaryViewMode.TemporaryHideIsolate)
            {
                temporarilyHidden.Clear();
                hideIsolate = false;
            }
        }

        /// <summary>Whether the temporary mode <paramref name="mode"/> is on; of the modes, the stand-in turns on only the hide/isolate.</summary>
        public bool IsInTemporaryViewMode(TemporaryViewMode mode) => mode == TemporaryViewMode.TemporaryHideIsolate && hideIsolate;

        /// <summary>Whether the view shows the element, and does not hide it temporarily.</summary>
        internal bool Shows(Element element) => !temporarilyHidden.Contains(element.Id) && Holds(element);

        /// <summary>
        /// Whether the element belongs in the view: its own element (a sheet's title block); else, in a model view,
        /// a model element (not a type, family or view, and not another view's own element) on the plan's level, or
        /// of any level in a view of no level; an assembly where any of its members belongs.
        /// </summary>
        private bool Holds(Element element)
        {
            if (element.IsElementType || element is View || element is Family)
            {
                return false;
            }
            if (element.OwnerViewId != ElementId.InvalidElementId)
            {
                return element.OwnerViewId == Id;
            }
            if (ViewType == ViewType.DrawingSheet || ViewType == ViewType.DraftingView || ViewType == ViewType.Legend || ViewType == ViewType.Schedule)
            {
                return false;
            }
            if (element is AssemblyInstance assembly)
            {
                return assembly.GetMemberIds().Select(Document.GetElement).Any(member => member != null && Holds(member));
            }
            bool levelPlan = LevelId != ElementId.InvalidElementId
                && (ViewType == ViewType.FloorPlan || ViewType == ViewType.CeilingPlan || ViewType == ViewType.EngineeringPlan || ViewType == ViewType.AreaPlan);
            return !levelPlan || element.LevelId == LevelId;
        }

        /// <summary>The ids, once found to be at least one and each an element of the document.</summary>
        private ICollection<ElementId> CheckIds(ICollection<ElementId> ids, string paramName)
        {
            if (ids == null)
            {
                throw new ArgumentNullException(paramName);
            }
            if (ids.Count == 0 || ids.Any(id => Document.GetElement(id) == null))
            {
                throw new ArgumentException("The ids must be at least one, each the id of an element of the document.", paramName);
            }
            return ids;
        }

        /// <summary>The element's id with the ids of what shows with it: an assembly's members, an instance's nested instances.</summary>
        private static IEnumerable<ElementId> WithParts(Element element)
        {
            IEnumerable<ElementId> parts = element is AssemblyInstance assembly ? assembly.GetMemberIds()
                : element is FamilyInstance instance ? instance.GetSubComponentIds() : Enumerable.Empty<ElementId>();
            return new[] { element.Id }.Concat(parts.SelectMany(id => WithParts(element.Document.GetElement(id))));
        }

        /// <summary>Deleting a view deletes the elements that it owns.</summary>
        internal override bool Owns(Element other) => other.OwnerViewId == Id;

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            ViewType = (ViewType)Enum.Parse(typeof(ViewType), attribute(nameof(ViewType)) ?? nameof(ViewType.FloorPlan));
            RightDirection = ModelXml.ToXYZ(attribute("Right")) ?? XYZ.BasisX;
            UpDirection = ModelXml.ToXYZ(attribute("Up")) ?? XYZ.BasisY;
            ViewDirection = ModelXml.ToXYZ(attribute(nameof(ViewDirection))) ?? XYZ.BasisZ;
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute(nameof(ViewType), ViewType);
            attribute("Right", ModelXml.ToText(RightDirection));
            attribute("Up", ModelXml.ToText(UpDirection));
            attribute(nameof(ViewDirection), ModelXml.ToText(ViewDirection));
        }
    }

    /// <summary>A plan view.</summary>
    public class ViewPlan : View
    {
    }

    /// <summary>A drawing sheet, with a number that no other sheet of its document has.</summary>
    public class ViewSheet : View
    {
        private const string TitleBlocks = "Title Blocks";
        private string sheetNumber;

        /// <summary>The sheet's number; setting it needs an open transaction, and a number that no other sheet has.</summary>
        public string SheetNumber
        {
            get => sheetNumber;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("A sheet number cannot be empty.", nameof(value));
                }
                if (Document != null && Document.Elements.OfType<ViewSheet>().Any(s => s != this && s.sheetNumber == value))
                {
                    throw new ArgumentException($"Sheet number {value} is already in use.", nameof(value));
                }
                string old = sheetNumber;
                Document?.Changing(() => sheetNumber = old);
                sheetNumber = value;
            }
        }

        /// <summary>
        /// Makes a sheet named "Unnamed", numbered A101 or the next number that no sheet has, of the category
        /// "Sheets"; needs an open transaction. Unless <paramref name="titleBlockTypeId"/> is InvalidElementId, a
        /// title block of that type (a family type of the category "Title Blocks") is placed on it, at its origin.
        /// </summary>
        public static ViewSheet Create(Document document, ElementId titleBlockTypeId)
        {
            if (document == null || titleBlockTypeId == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : nameof(titleBlockTypeId));
            }
            FamilySymbol titleBlock = null;
            if (titleBlockTypeId != ElementId.InvalidElementId)
            {
                titleBlock = document.GetElement(titleBlockTypeId) as FamilySymbol;
                if (titleBlock?.Category?.Name != TitleBlocks)
                {
                    throw new ArgumentException("The id is not the id of a title block type.", nameof(titleBlockTypeId));
                }
            }
            document.RequireTransaction();
            var sheet = new ViewSheet { ViewType = ViewType.DrawingSheet, Category = document.GetCategory("Sheets"), Name = "Unnamed" };
            var numbers = document.Elements.OfType<ViewSheet>().Select(s => s.sheetNumber).ToList();
            sheet.sheetNumber = Enumerable.Range(101, numbers.Count + 1).Select(n => "A" + n).First(n => !numbers.Contains(n));
            document.AddNew(sheet);
            if (titleBlock != null)
            {
                FamilyInstance.Place(document, titleBlock, XYZ.Zero, ElementId.InvalidElementId, ElementId.InvalidElementId, sheet.Id);
            }
            return sheet;
        }

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            base.ReadAttributes(name => attribute(name) ?? (name == nameof(ViewType) ? nameof(ViewType.DrawingSheet) : null));
            sheetNumber = attribute(nameof(SheetNumber));
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            base.WriteAttributes(attribute);
            if (sheetNumber != null)
            {
                attribute(nameof(SheetNumber), sheetNumber);
            }
        }
    }
}
