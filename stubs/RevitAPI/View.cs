// Stand-in for the host's API (Autodesk.Revit.DB views): a view's type and its right, up and view
// directions, read from the model file (plan directions when the file names none); the elements that a
// view owns; and sheets with their numbers, on which a title block (a family instance) may stand.
using System;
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

    /// <summary>A view of the model.</summary>
    public class View : Element
    {
        public ViewType ViewType { get; internal set; }
        public XYZ RightDirection { get; private set; } = XYZ.BasisX;
        public XYZ UpDirection { get; private set; } = XYZ.BasisY;
        public XYZ ViewDirection { get; private set; } = XYZ.BasisZ;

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
