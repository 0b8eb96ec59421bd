// Stand-in for the host's API (Autodesk.Revit.UI): dockable panes, external events, posted host commands
// and the task dialog.
// A pane's content is a WinForms control here (the host's is a WPF element), and an external event runs
// its handler at once in the host's session (the host runs it when it is next idle).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Autodesk.Revit.UI
{
    /// <summary>The id of a dockable pane.</summary>
    public class DockablePaneId : IEquatable<DockablePaneId>
    {
        public DockablePaneId(Guid guid) { Guid = guid; }

        public Guid Guid { get; }

        public bool Equals(DockablePaneId other) => other is object && other.Guid == Guid;
        public override bool Equals(object obj) => Equals(obj as DockablePaneId);
        public override int GetHashCode() => Guid.GetHashCode();
    }

    /// <summary>A dockable pane that the host shows.</summary>
    public class DockablePane
    {
    }

    /// <summary>Where a pane docks.</summary>
    public enum DockPosition
    {
        Top,
        Left,
        Right,
        Bottom,
        Floating,
        Tabbed
    }

    /// <summary>How a pane first shows.</summary>
    public class DockablePaneState
    {
        public DockPosition DockPosition { get; set; } = DockPosition.Tabbed;
    }

    /// <summary>What a pane's provider fills in: its content and its first state.</summary>
    public class DockablePaneProviderData
    {
        public Control FrameworkElement { get; set; }
        public DockablePaneState InitialState { get; set; } = new DockablePaneState();
    }

    /// <summary>Gives the host a pane's content.</summary>
    public interface IDockablePaneProvider
    {
        void SetupDockablePane(DockablePaneProviderData data);
    }

    /// <summary>What an external event asks the host to run.</summary>
    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);

        string GetName();
    }

    /// <summary>What the host answers to a raised external event.</summary>
    public enum ExternalEventRequest
    {
        Accepted,
        Pending,
        Denied,
        TimedOut
    }

    /// <summary>Lets a pane or a modeless window run code in the host's session.</summary>
    public class ExternalEvent : IDisposable
    {
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler) { this.handler = handler; }

        public static ExternalEvent Create(IExternalEventHandler handler) => new ExternalEvent(handler);

        public ExternalEventRequest Raise()
        {
            handler.Execute(UIApplication.Current);
            return ExternalEventRequest.Accepted;
        }

        public void Dispose()
        {
        }
    }

    /// <summary>The host's commands that an add-in may ask it to run.</summary>
    public enum PostableCommand
    {
        Properties
    }

    /// <summary>The id of a host command.</summary>
    public class RevitCommandId
    {
        private RevitCommandId(PostableCommand command) { Command = command; }

        public PostableCommand Command { get; }

        public static RevitCommandId LookupPostableCommandId(PostableCommand command) => new RevitCommandId(command);
    }

    /// <summary>The host's message dialog.</summary>
    public static class TaskDialog
    {
        public static TaskDialogResult Show(string title, string mainInstruction)
        {
            MessageBox.Show(mainInstruction, title);
            return TaskDialogResult.Close;
        }
    }

    /// <summary>How a task dialog was closed.</summary>
    public enum TaskDialogResult
    {
        None,
        Ok,
        Cancel,
        Close
    }
}

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// The host's built-in categories that callers name; a model file's category of one of their names takes its id.
    /// The numbers from -2100001 on are the stand-in's own.
    /// </summary>
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_PipeCurves = -2008044,
        OST_PipeFitting = -2008049,
        OST_PipeAccessory = -2008055,
        OST_PlumbingFixtures = -2001160,
        OST_ElectricalFixtures = -2001060,
        OST_ElectricalEquipment = -2001040,
        OST_CableTray = -2100001,
        OST_CableTrayFitting = -2100002,
        OST_CableTrayTags = -2100003,
        OST_Ceilings = -2100004,
        OST_Conduit = -2100005,
        OST_ConduitFitting = -2100006,
        OST_ConduitTags = -2100007,
        OST_DuctAccessory = -2100008,
        OST_DuctAccessoryTags = -2100009,
        OST_DuctCurves = -2100010,
        OST_DuctFitting = -2100011,
        OST_DuctTags = -2100012,
        OST_DuctTerminal = -2100013,
        OST_ElectricalCircuit = -2100014,
        OST_ElectricalCircuitTags = -2100015,
        OST_ElectricalEquipmentTags = -2100016,
        OST_ElectricalFixtureTags = -2100017,
        OST_FabricationCuvingTags = -2100018,
        OST_FabricationDuctInLineAccessoriesTags = -2100019,
        OST_FabricationDuctwork = -2100020,
        OST_FabricationDuctworkTags = -2100021,
        OST_FabricationHangerTags = -2100022,
        OST_FabricationHangers = -2100023,
        OST_FabricationInsulationTags = -2100024,
        OST_FabricationLengthTags = -2100025,
        OST_FabricationPipework = -2100026,
        OST_FabricationPipeworkTags = -2100027,
        OST_FabricationServiceTags = -2100028,
        OST_FabricationSlopeDownTags = -2100029,
        OST_FabricationSlopeUpTags = -2100030,
        OST_FabricationUnitLengthTags = -2100031,
        OST_FlexDuctCurves = -2100032,
        OST_FlexPipeCurves = -2100033,
        OST_Floors = -2100034,
        OST_MEPSpaceTags = -2100035,
        OST_MechanicalEquipment = -2100036,
        OST_MechanicalEquipmentSet = -2100037,
        OST_MechanicalEquipmentSetTags = -2100038,
        OST_MechanicalEquipmentTags = -2100039,
        OST_MultiCategoryTags = -2100040,
        OST_PipeAccessoryTags = -2100041,
        OST_PipeCurveInsulation = -2100042,
        OST_PipeFittingTags = -2100043,
        OST_PipeInsulations = -2100044,
        OST_PipeSegments = -2100045,
        OST_PipeTags = -2100046,
        OST_PipingSystem = -2100047,
        OST_Rebar = -2100048,
        OST_Rooms = -2100049,
        OST_StructConnectionTags = -2100050,
        OST_StructuralColumnTags = -2100051,
        OST_StructuralFoundationTags = -2100052,
        OST_StructuralFramingTags = -2100053,
        OST_Tags = -2100054,
        OST_Walls = -2100055,
        OST_Wire = -2100056,
        OST_WireTags = -2100057
    }

    /// <summary>The names under which the model file gives the built-in categories.</summary>
    internal static class BuiltInCategories
    {
        private static readonly Dictionary<string, BuiltInCategory> Ids = new Dictionary<string, BuiltInCategory>
        {
            { "Pipes", BuiltInCategory.OST_PipeCurves },
            { "Pipe Fittings", BuiltInCategory.OST_PipeFitting },
            { "Pipe Accessories", BuiltInCategory.OST_PipeAccessory },
            { "Plumbing Fixtures", BuiltInCategory.OST_PlumbingFixtures },
            { "Electrical Fixtures", BuiltInCategory.OST_ElectricalFixtures },
            { "Electrical Equipment", BuiltInCategory.OST_ElectricalEquipment }
        };

        /// <summary>The id of the built-in category <paramref name="name"/>; null for another category.</summary>
        internal static int? IdOf(string name) => Ids.TryGetValue(name, out BuiltInCategory id) ? (int)id : (int?)null;

        /// <summary>The name of the built-in category <paramref name="category"/>; null for one that no model file names.</summary>
        internal static string NameOf(BuiltInCategory category) => Ids.FirstOrDefault(p => p.Value == category).Key;
    }
}
