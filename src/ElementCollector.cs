using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>Gives the add-in's parts their shared objects, and registers their panes with the host.</summary>
    internal static class ElementCollector
    {
        /// <summary>What the host handed the add-in at its start.</summary>
        internal static UIControlledApplication Application { get; set; }

        /// <summary>A new <typeparamref name="T"/>, which reads what it shows as it is made.</summary>
        internal static T Get<T>() where T : new() => new T();

        /// <summary>Registers a <typeparamref name="TPane"/> showing a <typeparamref name="TData"/> as one of the host's dockable panes.</summary>
        internal static void RegisterPane<TPane, TData>() where TPane : DockablePaneBase<TData>, new() where TData : Core.Revit.SelectionFilter.FilterRecord, new()
        {
            var pane = new TPane();
            Application.RegisterDockablePane(pane.PaneId, pane.PaneTitle, pane);
        }
    }
}
