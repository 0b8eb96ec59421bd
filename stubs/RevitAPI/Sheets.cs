// Stand-in for the host's API (Autodesk.Revit.DB viewports and schedule sheet instances): the placing of views
// and schedules on sheets. Each is an element owned by its sheet (the model file's OwnerView), naming the view
// or schedule that it places and its point on the sheet; deleting the sheet or the placed view deletes it. The
// stand-in draws no sheet: a viewport keeps its centre, a schedule instance its origin.
using System;
using System.Linq;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB
{
    /// <summary>A view placed on a sheet.</summary>
    public class Viewport : Element
    {
        private XYZ boxCenter = XYZ.Zero;

        internal Viewport() { }

        /// <summary>The sheet that the viewport stands on (its owner view).</summary>
        public ElementId SheetId => OwnerViewId;

        /// <summary>The view that the viewport places.</summary>
        public ElementId ViewId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>The centre of the viewport on its sheet.</summary>
        public XYZ GetBoxCenter() => boxCenter;

        /// <summary>
        /// Whether the view can be placed on the sheet: a sheet and a view of the document, the view not a sheet or
        /// a schedule (ScheduleSheetInstance places those), and not on a sheet already (a legend may be on many).
        /// </summary>
        public static bool CanAddViewToSheet(Document document, ElementId viewSheetId, ElementId viewId)
        {
            if (document == null || viewSheetId == null || viewId == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : viewSheetId == null ? nameof(viewSheetId) : nameof(viewId));
            }
            return document.GetElement(viewSheetId) is ViewSheet && document.GetElement(viewId) is View view && !(view is ViewSheet) && !(view is ViewSchedule)
                && view.ViewType != ViewType.Schedule
                && (view.ViewType == ViewType.Legend || !document.Elements.OfType<Viewport>().Any(v => v.ViewId == viewId));
        }

        /// <summary>Places the view on the sheet, centred at <paramref name="point"/>, when CanAddViewToSheet allows it (else ArgumentException); needs an open transaction.</summary>
        public static Viewport Create(Document document, ElementId viewSheetId, ElementId viewId, XYZ point)
        {
            if (point == null)
            {
                throw new ArgumentNullException(nameof(point));
            }
            if (!CanAddViewToSheet(document, viewSheetId, viewId))
            {
                throw new ArgumentException("The view cannot be added to the sheet.", nameof(viewId));
            }
            document.RequireTransaction();
            var viewport = new Viewport { Category = document.GetCategory("Viewports"), OwnerViewId = viewSheetId, ViewId = viewId, boxCenter = point };
            document.AddNew(viewport);
            return viewport;
        }

        /// <summary>Reads the placed view (View) and the centre (Center, "x,y,z").</summary>
        internal override void ReadAttributes(Func<string, string> attribute)
        {
            ViewId = new ElementId(int.Parse(attribute("View") ?? "-1", System.Globalization.CultureInfo.InvariantCulture));
            boxCenter = ModelXml.ToXYZ(attribute("Center")) ?? XYZ.Zero;
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute("View", ViewId.IntegerValue);
            attribute("Center", ModelXml.ToText(boxCenter));
        }
    }

    /// <summary>A schedule placed on a sheet.</summary>
    public class ScheduleSheetInstance : Element
    {
        private XYZ origin = XYZ.Zero;

        internal ScheduleSheetInstance() { }

        /// <summary>The schedule that the instance places.</summary>
        public ElementId ScheduleId { get; private set; } = ElementId.InvalidElementId;

        /// <summary>
        /// Places the schedule <paramref name="scheduleId"/> on the sheet with its corner at <paramref name="origin"/>;
        /// needs an open transaction. A schedule may stand on many sheets.
        /// </summary>
        public static ScheduleSheetInstance Create(Document document, ElementId viewSheetId, ElementId scheduleId, XYZ origin)
        {
            if (document == null || viewSheetId == null || scheduleId == null || origin == null)
            {
                throw new ArgumentNullException(document == null ? nameof(document) : viewSheetId == null ? nameof(viewSheetId) : scheduleId == null ? nameof(scheduleId) : nameof(origin));
            }
            if (!(document.GetElement(viewSheetId) is ViewSheet))
            {
                throw new ArgumentException("The id is not the id of a sheet.", nameof(viewSheetId));
            }
            if (!(document.GetElement(scheduleId) is ViewSchedule))
            {
                throw new ArgumentException("The id is not the id of a schedule.", nameof(scheduleId));
            }
            document.RequireTransaction();
            var instance = new ScheduleSheetInstance { Category = document.GetCategory("Schedule Graphics"), OwnerViewId = viewSheetId, ScheduleId = scheduleId, origin = origin };
            document.AddNew(instance);
            return instance;
        }

        /// <summary>Reads the placed schedule (Schedule) and the origin (Origin, "x,y,z").</summary>
        internal override void ReadAttributes(Func<string, string> attribute)
        {
            ScheduleId = new ElementId(int.Parse(attribute("Schedule") ?? "-1", System.Globalization.CultureInfo.InvariantCulture));
            origin = ModelXml.ToXYZ(attribute("Origin")) ?? XYZ.Zero;
        }

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            attribute("Schedule", ScheduleId.IntegerValue);
            attribute("Origin", ModelXml.ToText(origin));
        }
    }
}
