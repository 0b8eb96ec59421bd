// Stand-in for the host's API (Autodesk.Revit.DB assembly views): the 3D view, detail sections and part list
// that belong to an assembly (View.AssociatedAssemblyInstanceId), each of the document's default view family
// type of its family. A view template is checked to be a view and is not applied: the stand-in keeps no view
// settings to take from it. A detail section keeps the directions of its orientation, with no section box.
using System;
using System.Text.RegularExpressions;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The orientation of an assembly's detail view (the host's values; DetailSectionC and the Iso orientations
    /// are the stand-in's own numbers).
    /// </summary>
    public enum AssemblyDetailViewOrientation
    {
        /// <summary>Horizontal, looking down.</summary>
        HorizontalDetail = 0,

        /// <summary>Vertical, looking north.</summary>
        DetailSectionA = 1,

        /// <summary>Vertical, looking west.</summary>
        DetailSectionB = 2,

        /// <summary>Horizontal, looking down onto the top.</summary>
        ElevationTop = 3,

        /// <summary>Horizontal, looking up onto the bottom.</summary>
        ElevationBottom = 4,

        /// <summary>Vertical, looking east onto the left side.</summary>
        ElevationLeft = 5,

        /// <summary>Vertical, looking west onto the right side.</summary>
        ElevationRight = 6,

        /// <summary>Vertical, looking north onto the front.</summary>
        ElevationFront = 7,

        /// <summary>Vertical, looking south onto the back.</summary>
        ElevationBack = 8,

        /// <summary>Vertical, looking east.</summary>
        DetailSectionC = 9,

        /// <summary>From above, the front and the left.</summary>
        IsoTopLeft = 10,

        /// <summary>From above, the front and the right.</summary>
        IsoTopRight = 11,

        /// <summary>From below, the front and the left.</summary>
        IsoBottomLeft = 12,

        /// <summary>From below, the front and the right.</summary>
        IsoBottomRight = 13
    }

    /// <summary>Creates the views of an assembly.</summary>
    public static class AssemblyViewUtils
    {
        /// <summary>
        /// Makes an orthographic 3D view of the assembly, looking as the default 3D view does (from the south-east,
        /// above), named "3D Orthographic" (with a number when a view has that name); needs an open transaction.
        /// <paramref name="viewTemplateId"/> is InvalidElementId or a view.
        /// </summary>
        public static View3D Create3DOrthographic(Document document, ElementId assemblyInstanceId, ElementId viewTemplateId, bool isAssigned)
        {
            Check(document, assemblyInstanceId, viewTemplateId);
            var view = new View3D
            {
                ViewType = ViewType.ThreeD,
                ViewFamilyTypeId = document.DefaultViewFamilyType(ViewFamily.ThreeDimensional)
            };
            return Add(document, view, assemblyInstanceId, new XYZ(1, -1, 1), null, "3D Orthographic");
        }

        /// <summary>
        /// Makes a detail view of the assembly in <paramref name="orientation"/>, named by it ("Detail Section A",
        /// "Elevation Top", with a number when a view has that name), of the first Detail view family type, else the
        /// first Section type; needs an open transaction. <paramref name="viewTemplateId"/> is InvalidElementId or a view.
        /// </summary>
        public static ViewSection CreateDetailSection(Document document, ElementId assemblyInstanceId, AssemblyDetailViewOrientation orientation, ElementId viewTemplateId, bool isAssigned)
        {
            Check(document, assemblyInstanceId, viewTemplateId);
            if (!Enum.IsDefined(typeof(AssemblyDetailViewOrientation), orientation))
            {
                throw new ArgumentException("The orientation is not one of AssemblyDetailViewOrientation.", nameof(orientation));
            }
            ElementId typeId = document.DefaultViewFamilyType(ViewFamily.Detail);
            bool section = typeId == ElementId.InvalidElementId && document.DefaultViewFamilyType(ViewFamily.Section) != ElementId.InvalidElementId;
            var view = new ViewSection
            {
                ViewType = section ? ViewType.Section : ViewType.Detail,
                ViewFamilyTypeId = section ? document.DefaultViewFamilyType(ViewFamily.Section) : typeId
            };
            XYZ up = null, toViewer;
            switch (orientation)
            {
                case AssemblyDetailViewOrientation.HorizontalDetail:
                case AssemblyDetailViewOrientation.ElevationTop:
                    toViewer = XYZ.BasisZ;
                    up = XYZ.BasisY;
                    break;
                case AssemblyDetailViewOrientation.ElevationBottom:
                    toViewer = XYZ.BasisZ.Negate();
                    up = XYZ.BasisY.Negate();
                    break;
                case AssemblyDetailViewOrientation.DetailSectionA:
                case AssemblyDetailViewOrientation.ElevationFront:
                    toViewer = XYZ.BasisY.Negate();
                    break;
                case AssemblyDetailViewOrientation.ElevationBack:
                    toViewer = XYZ.BasisY;
                    break;
                case AssemblyDetailViewOrientation.DetailSectionB:
                case AssemblyDetailViewOrientation.ElevationRight:
                    toViewer = XYZ.BasisX;
                    break;
                case AssemblyDetailViewOrientation.DetailSectionC:
                case AssemblyDetailViewOrientation.ElevationLeft:
                    toViewer = XYZ.BasisX.Negate();
                    break;
                case AssemblyDetailViewOrientation.IsoTopLeft:
                    toViewer = new XYZ(-1, -1, 1);
                    break;
                case AssemblyDetailViewOrientation.IsoTopRight:
                    toViewer = new XYZ(1, -1, 1);
                    break;
                case AssemblyDetailViewOrientation.IsoBottomLeft:
                    toViewer = new XYZ(-1, -1, -1);
                    break;
                default:
                    toViewer = new XYZ(1, -1, -1);
                    break;
            }
            // "DetailSectionA" reads "Detail Section A".
            return Add(document, view, assemblyInstanceId, toViewer, up, Regex.Replace(orientation.ToString(), "(?<!^)([A-Z])", " $1"));
        }

        /// <summary>
        /// Makes the assembly's part list: a schedule of the assembly's members with a Count field, named "Part List"
        /// (with a number when a view has that name), of the first Schedule view family type; needs an open
        /// transaction. <paramref name="viewTemplateId"/> is InvalidElementId or a view.
        /// </summary>
        public static ViewSchedule CreatePartList(Document document, ElementId assemblyInstanceId, ElementId viewTemplateId, bool isAssigned)
        {
            Check(document, assemblyInstanceId, viewTemplateId);
            var schedule = new ViewSchedule
            {
                ViewType = ViewType.Schedule,
                ViewFamilyTypeId = document.DefaultViewFamilyType(ViewFamily.Schedule)
            };
            schedule.Definition.Fields.Add(new ScheduleField(schedule.Definition, 0, ScheduleFieldType.Count, ScheduleField.CountName));
            return Add(document, schedule, assemblyInstanceId, XYZ.BasisZ, XYZ.BasisY, "Part List");
        }

        private static void Check(Document document, ElementId assemblyInstanceId, ElementId viewTemplateId)
        {
            if (document == null || assemblyInstanceId == null || viewTemplateId == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : assemblyInstanceId == null ? nameof(assemblyInstanceId) : nameof(viewTemplateId));
            }
            if (!(document.GetElement(assemblyInstanceId) is AssemblyInstance))
            {
                throw new ArgumentException("The id is not the id of an assembly instance.", nameof(assemblyInstanceId));
            }
            if (viewTemplateId != ElementId.InvalidElementId && !(document.GetElement(viewTemplateId) is View))
            {
                throw new ArgumentException("The id is not the id of a view template.", nameof(viewTemplateId));
            }
            document.RequireTransaction();
        }

        /// <summary>
        /// Adds the view to the assembly, looking along <paramref name="toViewer"/> (the view direction, towards
        /// the viewer) with <paramref name="up"/> up (null: as near the Z axis as the direction allows).
        /// </summary>
        private static T Add<T>(Document document, T view, ElementId assemblyInstanceId, XYZ toViewer, XYZ up, string name) where T : View
        {
            toViewer = toViewer.Normalize();
            up = up ?? (XYZ.BasisZ - toViewer * toViewer.DotProduct(XYZ.BasisZ)).Normalize();
            view.ViewDirection = toViewer;
            view.UpDirection = up;
            view.RightDirection = up.CrossProduct(toViewer);
            view.AssociatedAssemblyInstanceId = assemblyInstanceId;
            view.Category = document.GetCategory(view is ViewSchedule ? "Schedules" : "Views");
            view.Name = document.UniqueViewName(name, false);
            document.AddNew(view);
            return view;
        }
    }
}
