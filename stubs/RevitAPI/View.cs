// Stand-in for the host's API (Autodesk.Revit.DB views): a view's kind, its view family type and its right,
// up and view directions, read from the model file (plan directions when the file names none); its name, which
// no other view (sheets aside) has; the assembly that an assembly view belongs to; a section's box and whether the
// view is cropped to it; the
// elements that a view owns; the elements that a view shows, less the ones that its temporary hide/isolate
// hides (held by the view in the session only, as in the host: no change of the model, not saved); the
// duplication of a view; 3D views and sections; and sheets with their numbers, on which a title block (a family
// instance) may stand and views are placed. The stand-in draws nothing: a plan shows the model elements of its
// level, an assembly view the assembly and its members, another model view all model elements.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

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

    /// <summary>How View.Duplicate copies a view.</summary>
    public enum ViewDuplicateOption
    {
        /// <summary>The view alone, without the elements that it owns.</summary>
        Duplicate = 0,

        /// <summary>A view that depends on the original (the stand-in makes a plain copy: it models no dependent views).</summary>
        AsDependent = 1,

        /// <summary>The view with copies of the elements that it owns (its detailing).</summary>
        WithDetailing = 2
    }

    /// <summary>A view of the model.</summary>
    public partial class View : Element
    {
        private readonly HashSet<ElementId> temporarilyHidden = new HashSet<ElementId>();
        private bool hideIsolate;

        public ViewType ViewType { get; internal set; }
        public XYZ RightDirection { get; internal set; } = XYZ.BasisX;
        public XYZ UpDirection { get; internal set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; internal set; } = XYZ.BasisZ;

        /// <summary>The assembly that the view belongs to (an assembly view); InvalidElementId when it belongs to none.</summary>
        public ElementId AssociatedAssemblyInstanceId { get; internal set; } = ElementId.InvalidElementId;

        private bool cropBoxActive;

        /// <summary>Whether the view is cropped to its crop box; setting it needs an open transaction.</summary>
        public bool CropBoxActive
        {
            get => cropBoxActive;
            set
            {
                bool old = cropBoxActive;
                Document?.Changing(() => cropBoxActive = old);
                cropBoxActive = value;
            }
        }

        /// <summary>The origin of the view: its crop box's, else the model's.</summary>
        public XYZ Origin => Box?.Transform.Origin ?? XYZ.Zero;

        private SketchPlane sketchPlane;

        /// <summary>The view's work plane, on which picked points lie; null until one is set (a change of the model).</summary>
        public SketchPlane SketchPlane
        {
            get => sketchPlane;
            set
            {
                SketchPlane old = sketchPlane;
                Document?.Changing(() => sketchPlane = old);
                sketchPlane = value;
            }
        }

        /// <summary>A copy of the view's crop box (a section's box, in the view's own axes); null when the view has none.</summary>
        public BoundingBoxXYZ CropBox => Box?.Copy();

        /// <summary>
        /// The view's name; setting it needs an open transaction, and a name that no other view of the document has
        /// (sheets aside, which the host tells apart by their numbers): else ArgumentException, as in the host.
        /// </summary>
        public override string Name
        {
            get => base.Name;
            set
            {
                if (value != null && !(this is ViewSheet) && Document != null
                    && Document.Elements.OfType<View>().Any(v => v != this && !(v is ViewSheet) && v.Name == value))
                {
                    throw new ArgumentException("Name must be unique.", nameof(value));
                }
                base.Name = value;
            }
        }

        /// <summary>The id of the view's view family type; InvalidElementId when it has none.</summary>
        internal ElementId ViewFamilyTypeId { get; set; } = ElementId.InvalidElementId;

        /// <summary>The view's crop box, its own object.</summary>
        internal BoundingBoxXYZ Box { get; set; }

        /// <summary>The kind that a view of this class is when the model file names none.</summary>
        internal virtual ViewType DefaultViewType => ViewType.FloorPlan;

        internal override ElementId TypeId => ViewFamilyTypeId;

        /// <summary>
        /// Makes a copy of the view, named "NAME Copy N" with the first N that no view's name takes, of the same
        /// kind, type, directions, box, assembly and parameters (a schedule with its fields and filters); with
        /// WithDetailing, also copies of the elements that the view owns. Needs an open transaction. A sheet cannot
        /// be duplicated, nor a schedule or 3D view as a dependent (InvalidOperationException, as in the host).
        /// Gives the copy's id.
        /// </summary>
        public ElementId Duplicate(ViewDuplicateOption duplicateOption)
        {
            if (this is ViewSheet || (duplicateOption == ViewDuplicateOption.AsDependent && (this is ViewSchedule || this is View3D)))
            {
                throw new InvalidOperationException("The view cannot be duplicated with this option.");
            }
            Document.RequireTransaction();
            var copy = (View)Activator.CreateInstance(GetType(), true);
            copy.ModelClassName = ModelClassName;
            copy.Category = Category;
            copy.LevelId = LevelId;
            copy.ViewType = ViewType;
            copy.RightDirection = RightDirection;
            copy.UpDirection = UpDirection;
            copy.ViewDirection = ViewDirection;
            copy.ViewFamilyTypeId = ViewFamilyTypeId;
            copy.AssociatedAssemblyInstanceId = AssociatedAssemblyInstanceId;
            copy.Box = Box?.Copy();
            foreach (Parameter parameter in Parameters)
            {
                copy.Parameters.Add(parameter.CopyTo(copy));
            }
            CopyContentTo(copy);
            copy.Name = Document.UniqueViewName(Name + " Copy", true);
            Document.AddNew(copy);
            if (duplicateOption == ViewDuplicateOption.WithDetailing)
            {
                CopyDetailingTo(copy);
            }
            return copy.Id;
        }

        /// <summary>Copies what a view of this class holds besides the view's own properties (a schedule's definition).</summary>
        internal virtual void CopyContentTo(View copy) { }

        /// <summary>Places copies of the elements that the view owns in <paramref name="copy"/>: family instances (with their nested ones) and plain elements.</summary>
        private void CopyDetailingTo(View copy)
        {
            foreach (Element owned in Document.Elements.Where(e => e.OwnerViewId == Id).ToList())
            {
                if (owned is FamilyInstance instance && instance.SuperComponentId == ElementId.InvalidElementId && instance.Symbol?.Family != null)
                {
                    LocationPoint point = instance.Location as LocationPoint;
                    FamilyInstance placed = FamilyInstance.Place(Document, instance.Symbol, point?.Point ?? XYZ.Zero, instance.LevelId, ElementId.InvalidElementId, copy.Id);
                    if (point != null)
                    {
                        placed.Location = new LocationPoint(point.Point, point.Orientation) { Owner = placed };
                    }
                    foreach (Parameter parameter in instance.Parameters)
                    {
                        Parameter own = placed.LookupParameter(parameter.Definition.Name);
                        if (own == null)
                        {
                            placed.Parameters.Add(parameter.CopyTo(placed));
                        }
                        else
                        {
                            own.Overwrite(parameter);
                        }
                    }
                }
                else if (owned.GetType() == typeof(Element))
                {
                    var element = new Element { ModelClassName = owned.ModelClassName, Category = owned.Category, LevelId = owned.LevelId, OwnerViewId = copy.Id, Name = owned.Name };
                    if (owned.Location is LocationPoint point)
                    {
                        element.Location = new LocationPoint(point.Point, point.Orientation) { Owner = element };
                    }
                    else if (owned.Location is LocationCurve curve)
                    {
                        element.Location = new LocationCurve(curve.Curve) { Owner = element };
                    }
                    foreach (Parameter parameter in owned.Parameters)
                    {
                        element.Parameters.Add(parameter.CopyTo(element));
                    }
                    Document.AddNew(element);
                }
            }
        }

        /// <summary>
        /// Takes a view family type of the view's family (a section also a detail type, and a detail view a section
        /// type, which turns its kind); needs an open transaction.
        /// </summary>
        internal override void ChangeType(Element type)
        {
            if (!(type is ViewFamilyType viewFamilyType) || !Accepts(viewFamilyType.ViewFamily))
            {
                throw new ArgumentException("The type is not valid for this view.", "typeId");
            }
            Document.RequireTransaction();
            ElementId oldTypeId = ViewFamilyTypeId;
            ViewType oldViewType = ViewType;
            Document.Changing(() =>
            {
                ViewFamilyTypeId = oldTypeId;
                ViewType = oldViewType;
            });
            ViewFamilyTypeId = viewFamilyType.Id;
            if (this is ViewSection)
            {
                ViewType = viewFamilyType.ViewFamily == ViewFamily.Detail ? ViewType.Detail : ViewType.Section;
            }
        }

        /// <summary>Whether a view family type of <paramref name="family"/> fits the view.</summary>
        private bool Accepts(ViewFamily family) =>
            this is ViewSection ? family == ViewFamily.Section || family == ViewFamily.Detail : ViewFamilyType.FamilyOf(ViewType) == family;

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
        /// Whether the element belongs in the view: its own element (a sheet's title block); else, in an assembly
        /// view, the assembly, its members and their nested instances; else, in a model view, a model element (not a
        /// type, family, view or sheet set, and not another view's own element) on the plan's level, or of any level
        /// in a view of no level; an assembly where any of its members belongs.
        /// </summary>
        internal virtual bool Holds(Element element)
        {
            if (element.IsElementType || element is View || element is Family || element is ViewSheetSet)
            {
                return false;
            }
            if (element.OwnerViewId != ElementId.InvalidElementId)
            {
                return element.OwnerViewId == Id;
            }
            if (AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
            {
                return InAssociatedAssembly(element);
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

        /// <summary>Whether the element is the view's assembly, a member of it, or nested in a member.</summary>
        internal bool InAssociatedAssembly(Element element)
        {
            for (Element part = element; part != null; part = (part as FamilyInstance)?.SuperComponent)
            {
                if (part.Id == AssociatedAssemblyInstanceId || part.AssemblyInstanceId == AssociatedAssemblyInstanceId)
                {
                    return true;
                }
            }
            return false;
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

        /// <summary>Deleting a view deletes the elements that it owns, and the viewports and schedule instances that place it on sheets.</summary>
        internal override bool Owns(Element other) =>
            other.OwnerViewId == Id || (other is Viewport viewport && viewport.ViewId == Id) || (other is ScheduleSheetInstance instance && instance.ScheduleId == Id);

        /// <summary>
        /// Reads the kind (ViewType), the directions (Right, Up, ViewDirection), the type (Type), the assembly
        /// (Assembly) and the crop box (Min and Max in the view's axes, Origin in model space) of the view.
        /// </summary>
        internal override void ReadAttributes(Func<string, string> attribute)
        {
            ViewType = (ViewType)Enum.Parse(typeof(ViewType), attribute(nameof(ViewType)) ?? DefaultViewType.ToString());
            RightDirection = ModelXml.ToXYZ(attribute("Right")) ?? XYZ.BasisX;
            UpDirection = ModelXml.ToXYZ(attribute("Up")) ?? XYZ.BasisY;
            ViewDirection = ModelXml.ToXYZ(attribute(nameof(ViewDirection))) ?? XYZ.BasisZ;
            ViewFamilyTypeId = ReadId(attribute("Type"));
            AssociatedAssemblyInstanceId = ReadId(attribute("Assembly"));
            cropBoxActive = attribute(nameof(CropBoxActive)) == "true";
            if (attribute("Min") != null || attribute("Max") != null)
            {
                Box = new BoundingBoxXYZ
                {
                    Min = ModelXml.ToXYZ(attribute("Min")) ?? XYZ.Zero,
                    Max = ModelXml.ToXYZ(attribute("Max")) ?? XYZ.Zero,
                    Transform = Transform.CreateBasis(RightDirection, UpDirection, ViewDirection, ModelXml.ToXYZ(attribute("Origin")) ?? XYZ.Zero)
                };
            }
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute(nameof(ViewType), ViewType);
            attribute("Right", ModelXml.ToText(RightDirection));
            attribute("Up", ModelXml.ToText(UpDirection));
            attribute(nameof(ViewDirection), ModelXml.ToText(ViewDirection));
            if (ViewFamilyTypeId != ElementId.InvalidElementId)
            {
                attribute("Type", ViewFamilyTypeId.IntegerValue);
            }
            if (AssociatedAssemblyInstanceId != ElementId.InvalidElementId)
            {
                attribute("Assembly", AssociatedAssemblyInstanceId.IntegerValue);
            }
            if (cropBoxActive)
            {
                attribute(nameof(CropBoxActive), "true");
            }
            if (Box != null)
            {
                attribute("Min", ModelXml.ToText(Box.Min));
                attribute("Max", ModelXml.ToText(Box.Max));
                attribute("Origin", ModelXml.ToText(Box.Transform.Origin));
            }
        }

        private static ElementId ReadId(string text) => new ElementId(text == null ? -1 : int.Parse(text, CultureInfo.InvariantCulture));
    }

    /// <summary>A 3D view.</summary>
    public class View3D : View
    {
        private bool sectionBoxActive;

        internal View3D() { }

        /// <summary>Whether the view is cut by its section box; setting it needs an open transaction.</summary>
        public bool IsSectionBoxActive
        {
            get => sectionBoxActive;
            set
            {
                bool old = sectionBoxActive;
                Document?.Changing(() => sectionBoxActive = old);
                sectionBoxActive = value;
            }
        }

        internal override ViewType DefaultViewType => ViewType.ThreeD;
    }

    /// <summary>A section or a detail view, which looks through its section box.</summary>
    public class ViewSection : View
    {
        internal ViewSection() { }

        internal override ViewType DefaultViewType => ViewType.Section;

        /// <summary>
        /// Makes a section, named "Section N" with the first N that no view's name takes, of the view family type
        /// <paramref name="viewFamilyTypeId"/> (a type of the Section family), looking through
        /// <paramref name="sectionBox"/> (its transform gives the view's right, up and view directions); needs an open transaction.
        /// </summary>
        public static ViewSection CreateSection(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox) =>
            Create(document, viewFamilyTypeId, sectionBox, ViewFamily.Section);

        /// <summary>Makes a detail view, named "Detail N", of a view family type of the Detail family; as CreateSection.</summary>
        public static ViewSection CreateDetail(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox) =>
            Create(document, viewFamilyTypeId, sectionBox, ViewFamily.Detail);

        private static ViewSection Create(Document document, ElementId viewFamilyTypeId, BoundingBoxXYZ sectionBox, ViewFamily family)
        {
            if (document == null || viewFamilyTypeId == null || sectionBox == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : viewFamilyTypeId == null ? nameof(viewFamilyTypeId) : nameof(sectionBox));
            }
            if (!(document.GetElement(viewFamilyTypeId) is ViewFamilyType type) || type.ViewFamily != family)
            {
                throw new ArgumentException($"The id is not the id of a view family type of the {family} family.", nameof(viewFamilyTypeId));
            }
            if (!(sectionBox.Max.X > sectionBox.Min.X && sectionBox.Max.Y > sectionBox.Min.Y))
            {
                throw new ArgumentException("The section box has no width or no height.", nameof(sectionBox));
            }
            document.RequireTransaction();
            Transform transform = sectionBox.Transform;
            var view = new ViewSection
            {
                ViewType = family == ViewFamily.Detail ? ViewType.Detail : ViewType.Section,
                Category = document.GetCategory("Views"),
                ViewFamilyTypeId = type.Id,
                RightDirection = transform.BasisX,
                UpDirection = transform.BasisY,
                ViewDirection = transform.BasisZ,
                Box = sectionBox.Copy(),
                Name = document.UniqueViewName(family == ViewFamily.Detail ? "Detail" : "Section", true)
            };
            document.AddNew(view);
            return view;
        }
    }

    /// <summary>A plan view.</summary>
    public class ViewPlan : View
    {
    }

    /// <summary>A drawing sheet, with a number that no other sheet of its document has, and the views placed on it.</summary>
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

        internal override ViewType DefaultViewType => ViewType.DrawingSheet;

        /// <summary>The ids of the views that the sheet's viewports place on it.</summary>
        public ISet<ElementId> GetAllPlacedViews() =>
            new HashSet<ElementId>(Document.Elements.OfType<Viewport>().Where(v => v.SheetId == Id).Select(v => v.ViewId));

        internal override void ReadAttributes(Func<string, string> attribute)
        {
            base.ReadAttributes(attribute);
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
