/*
 * Lists the filters loaded from a FilterRecord store in a dockable pane and runs them against the
 * active model. Apply, New, Edit and Pick only record an action and raise an external event. Revit
 * then calls Execute, which runs that action inside its API context. Delete, Import and Export run
 * directly on the pane. After every change the store is rebuilt as a new T and the list is
 * rebound.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.SelectionFilter;

namespace alleBex
{
    /// <summary>
    /// A dockable pane of the host that lists the filters of a filter store: applying one selects the model's
    /// elements that it matches, and the pane's tools make, edit, delete, pick, import and export filters.
    /// What needs the model runs in the host's session, through an external event.
    /// </summary>
    internal abstract class DockablePaneBase<T> : UserControl, IDockablePaneProvider, IExternalEventHandler where T : FilterRecord, new()
    {
        /// <summary>
        /// Raising it makes Revit call Execute later, inside a valid API context. It is created
        /// once with this pane as handler and disposed with the pane.
        /// </summary>
        private readonly ExternalEvent externalEvent;
        private readonly ListBox filterList = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false, DisplayMember = nameof(SelectionFilter.Name) };
        private readonly ToolStrip tools = new ToolStrip { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };
        /// <summary>
        /// Holds the one pending action; a second request made before Execute runs replaces the
        /// first.
        /// </summary>
        private Action request;
        /// <summary>
        /// Rebuilt by every Reload, so the list and Export always use the filters loaded last.
        /// </summary>
        private T data;

        protected DockablePaneBase()
        {
            externalEvent = ExternalEvent.Create(this);
            filterList.DoubleClick += (sender, e) => Request(Apply);
            AddTool("Apply", () => Request(Apply));
            AddTool("New", () => Request(() => Edit(null)));
            // Selected is read again when the action runs, not when the tool is clicked.
            AddTool("Edit", () =>
            {
                if (Selected != null)
                {
                    Request(() => Edit(Selected));
                }
            });
            AddTool("Delete", Delete);
            AddTool("Pick", () => Request(Pick));
            AddTool("Import", Import);
            AddTool("Export", () => SelectionFilterApplication.ExportFilters(data.SelectionFilters, new CommandContext().UserFolder));
            Controls.Add(filterList);
            // PaneSubtitle is read inside the base constructor, before any derived constructor
            // body has run, so it must not depend on state that body sets.
            Controls.Add(new Label { Text = PaneSubtitle, Dock = DockStyle.Top, AutoSize = true });
            Controls.Add(tools);
            // Reload also runs here, so the list is filled as soon as the pane exists.
            Reload();
        }

        public abstract string PaneName { get; }

        public abstract string PaneTitle { get; }

        public abstract string PaneSubtitle { get; }

        public abstract DockPosition InitialDockPosition { get; }

        public abstract DockablePaneId PaneId { get; }

        private SelectionFilter Selected => filterList.SelectedItem as SelectionFilter;

        /// <inheritdoc/>
        public void SetupDockablePane(DockablePaneProviderData data)
        {
            data.FrameworkElement = this;
            data.InitialState = new DockablePaneState { DockPosition = InitialDockPosition };
        }

        /// <summary>Runs the pane's request in the host's session, on the open model.</summary>
        public void Execute(UIApplication app)
        {
            // The request is taken and cleared before it runs, so it runs once. Without an active
            // document it is dropped without running.
            Action action = request;
            request = null;
            // The application is stored for Run, which reads the active document from it.
            ActiveDocumentProvider.Application = app;
            if (app.ActiveUIDocument != null)
            {
                action?.Invoke();
            }
        }

        /// <inheritdoc/>
        public string GetName() => PaneName;

        private void AddTool(string text, Action action) => tools.Items.Add(text, null, (sender, e) => action());

        private void Request(Action action)
        {
            request = action;
            externalEvent.Raise();
        }

        private void Reload()
        {
            data = new T();
            data.AddFilters();
            // The list gets a new list of the filters, which rebinds it.
            filterList.DataSource = data.SelectionFilters.ToList();
        }

        private void Apply() => Run(Selected);

        /// <summary>
        /// A filter whose action is None selects its matches. A null filter does nothing, as when
        /// nothing is selected or picking returns none.
        /// </summary>
        private static void Run(SelectionFilter filter) =>
            filter?.FilterAction(filter.SelectionFilterAction == SelectionFilterAction.None ? SelectionFilterAction.Select : filter.SelectionFilterAction, ActiveDocumentProvider.Application?.ActiveUIDocument);

        private void Pick() => Run(SelectionFilterForm.PickSelectionFilter(FindForm()));

        /// <summary>Edits a copy of <paramref name="filter"/>, or a new filter when it is null, and stores it on OK.</summary>
        private void Edit(SelectionFilter filter)
        {
            // A copy is edited, so cancelling leaves the stored filter untouched; a null filter
            // opens the editor for a new one.
            using (var editor = new SelectionFilterEditorForm(filter == null ? null : ResourceLoader.DeepClone(filter), null, true))
            {
                if (editor.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    // The edited filter is stored together with the filter it came from, then the
                    // list reloads.
                    data.Store(editor.Filter, filter);
                    Reload();
                }
            }
        }

        private void Delete()
        {
            // Nothing happens without a selection, and deletion waits for the user's confirmation.
            if (Selected != null && MessageBoxPresenter.Confirm("Delete the filter " + Selected.Name + "?", PaneTitle))
            {
                data.Remove(Selected);
                Reload();
            }
        }

        private void Import()
        {
            // Each imported filter is stored in turn, then the list reloads once.
            foreach (SelectionFilter filter in SelectionFilterApplication.ImportFilters(new CommandContext().UserFolder))
            {
                data.Store(filter);
            }
            Reload();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                externalEvent.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
