/*
 * Runs the package, export, report and sheet actions of a Revit spool panel with DevExpress grids:
 * it builds a prefab package from selected spools, assigns packages, exports grid rows, previews
 * reports and prints or opens sheets. The action handlers read the current grid selection and stop
 * when it is empty or IsActionBlocked returns true. They then hand the work to the package worker,
 * a transaction or a helper. Several end with RefreshPanel so the grids reflect the changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraTab;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase where TSpool : SpoolSheetBase, new()
    {
        protected override void Dispose(bool disposing)
        {
            // The designer components are released only on an explicit dispose, while the base
            // class is always given the call.
            if(disposing)
                if(components != null)
                    components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one package from the spools selected in ItemsView, names it, stamps that name
        /// onto each spool and can also create and open its sheet.
        /// </summary>
        private void CreatePackage(object sender, ItemClickEventArgs e)
        {
            var state     = new CreatePackageState();
            var selection = EditorEventBinder.GetSelectedItems<TSpool>(ItemsView).ToArray();

            // An empty selection shows a warning naming the sheets tab and ends the action before
            // anything is created.
            if(selection == null || !selection.Any())
            {
                MessageBoxPresenter.ShowWarning(string.Concat(ResourceStrings.GetString(4651), SheetsTab.Text, ResourceStrings.GetString(32285)), ResourceStrings.GetString(1889));

                return;
            }

            if(IsActionBlocked(IntConstants.GetValue(8200) != 0))
                return;

            // One assembly is looked up per selected spool, and if any of them is rejected the
            // whole action stops with a message naming the tab and the package column.
            var assemblies = selection.Select(DelegateCache.Instance.GetAssembly).ToArray();

            if(assemblies.Any(DelegateCache.Instance.IsRejectedAssembly))
            {
                // The message pieces are placed by index and joined in array order, so the indices
                // decide the wording order.
                var packageStrings = new string[IntConstants.GetValue(8204)];

                packageStrings[IntConstants.GetValue(8208)] = ResourceStrings.GetString(32314);
                packageStrings[IntConstants.GetValue(8212)] = SheetsTab.Text;
                packageStrings[IntConstants.GetValue(8216)] = ResourceStrings.GetString(32357);
                packageStrings[IntConstants.GetValue(8220)] = packageColumn.Caption;
                packageStrings[IntConstants.GetValue(8224)] = ResourceStrings.GetString(32406);

                MessageBoxPresenter.ShowMessage(string.Concat(packageStrings), ResourceStrings.GetString(11424));

                return;
            }

            state.Mark = PreFabPackageWorker.PromptPackageName();

            // A blank or whitespace answer to the name prompt cancels the action.
            if(string.IsNullOrWhiteSpace(state.Mark))
                return;

            // The typed name is made unique against the assemblies, so the stored mark can differ
            // from what the user entered.
            state.Mark = GeneratorFactory.GetAssignments(PreFabPackageWorker).GetUniqueName(assemblies, state.Mark);

            // Any exception from creation through Complete is reported with the mark and its
            // message; RefreshPanel still runs afterwards, but Complete is skipped.
            try
            {
                var package = PreFabPackageWorker.CreatePackage(assemblies, state.Mark);

                // The new package is added to the panel data before the worker refresh, so the
                // refresh sees it.
                PreFabPackagesData.Add(package);

                PreFabPackageWorker.Refresh();

                // Each selected spool gets the final unique mark, and the grid is then reloaded to
                // show it.
                CollectionHelper.ForEach(selection, state.AssignMark);

                ItemsView.RefreshData();

                if(GeneratorFactory.GetAssignments(PreFabPackageWorker).GenerateSheets)
                {
                    // Sheet parameters are set before Refresh so that the refreshed package carries
                    // them.
                    package.TitleBlock = GeneratorFactory.GetAssignments(PreFabPackageWorker).TitleBlock;

                    package.Refresh();

                    // Sheets are opened only when both GenerateSheets and OpenSheets are set.
                    if(GeneratorFactory.GetAssignments(PreFabPackageWorker).OpenSheets)
                    {
                        var uiDocument = new UIDocument(AddinContext.ActiveDocument);
                        var views      = new ViewSheet[IntConstants.GetValue(8228)];

                        views[IntConstants.GetValue(8232)] = package.Sheet;

                        SheetWriter.OpenSheets(uiDocument, views);
                    }
                }

                PreFabPackageWorker.Complete();
            }
            catch(Exception eX)
            {
                MessageBoxPresenter.ShowError(string.Concat(ResourceStrings.GetString(32479), state.Mark, ResourceStrings.GetString(9717), eX.Message), ResourceStrings.GetString(2972));
            }

            RefreshPanel();
        }

        /// <summary>
        /// Applies state.Run to the selected packages inside one document transaction named after
        /// the package button.
        /// </summary>
        private void AssignPackages(object sender, ItemClickEventArgs e)
        {
            var state = new AssignPackagesState();

            state.Owner    = this;
            state.Packages = EditorEventBinder.GetSelectedItems<IPreFabPackage>(PreFabGridView).ToArray();

            if(state.Packages == null || !state.Packages.Any())
            {
                MessageBoxPresenter.ShowWarning(string.Concat(ResourceStrings.GetString(4651), SpoolsTab.Text, ResourceStrings.GetString(32285)), ResourceStrings.GetString(1889));

                return;
            }

            // The confirmation is asked only when the action is not blocked, because the check
            // short-circuits.
            if(IsActionBlocked(IntConstants.GetValue(8236) != 0) ||
               !MessageBoxPresenter.Confirm(string.Concat(ResourceStrings.GetString(32514), SpoolsTab.Text, ResourceStrings.GetString(32591)), ResourceStrings.GetString(2386)))
                return;

            ElementQueries.RunInTransaction(AddinContext.ActiveDocument, packageButton.Caption, state.Run);

            RefreshPanel();
        }

        /// <summary>
        /// Opens the given sheets and warns, naming the page, when the opened count differs from
        /// the expected tab count; no warning is shown if opening fails.
        /// </summary>
        private static void CheckSheetCount(XtraTabPage page, int tab, IEnumerable<ViewSheet> sheets)
        {
            // The sheets are materialized once so the same array is opened and counted.
            var viewSheets = sheets.ToArray();

            if(SheetWriter.OpenSheets(new UIDocument(AddinContext.ActiveDocument), viewSheets))
            {
                if(tab != viewSheets.Length)
                    MessageBoxPresenter.ShowWarning(string.Concat(ResourceStrings.GetString(32594), page.Text, ResourceStrings.GetString(32623)), ResourceStrings.GetString(1889));
            }
        }

        /// <summary>
        /// Exports the selected spool rows using FormatSpoolCell for cell values, with NameColumn
        /// as the only entry in the column array, and writes display text.
        /// </summary>
        private void ExportSpools()
        {
            if(CollectionHelper.IsNullOrEmpty(EditorEventBinder.GetSelectedRowHandles(ItemsView)))
                return;

            var                        buttonCaption = refreshButton.Caption;
            var                        grid          = ItemsView;
            Action<GridColumn, object> assigment     = FormatSpoolCell;
            var                        columns       = new GridColumn[IntConstants.GetValue(8240)];

            columns[IntConstants.GetValue(8244)] = NameColumn;

            PropertyEntry.Export(buttonCaption, grid, assigment, columns, null, ColumnValues.DisplayText);
        }

        /// <summary>
        /// Does the same as the spool export for the package grid, with FormatPackageCell and
        /// packagesColumn.
        /// </summary>
        private void ExportPackages()
        {
            if(CollectionHelper.IsNullOrEmpty(EditorEventBinder.GetSelectedRowHandles(PreFabGridView)))
                return;

            var                        caption = refreshButton.Caption;
            var                        sender  = PreFabGridView;
            Action<GridColumn, object> action  = FormatPackageCell;
            var                        cols    = new GridColumn[IntConstants.GetValue(8248)];

            cols[IntConstants.GetValue(8252)] = packagesColumn;

            PropertyEntry.Export(caption, sender, action, cols, null, ColumnValues.DisplayText);
        }

        /// <summary>
        /// Shows the report dialog for the selected packages, and the report runs only if the
        /// dialog returns the expected result.
        /// </summary>
        private void PreviewPackages(object sender, ItemClickEventArgs e)
        {
            var selection = EditorEventBinder.GetSelectedItems<IPreFabPackage>(PreFabGridView);

            if(selection == null || !selection.Any() || IsActionBlocked(IntConstants.GetValue(8256) != 0))
                return;

            using(var form = new ReportForm(e.Item.Caption))
            {
                EditorEventBinder.Bind(form, IconResource, null, IntConstants.GetValue(8260) != 0);

                if((int)form.ShowDialog(this) != IntConstants.GetValue(8264))
                    return;

                var prefabPackage = new IRunContext(AddinContext.ActiveDocument, form.GetReportName(), PreFabPackagesData, selection);

                // The panel is refreshed only when the run reports success.
                if(prefabPackage.Run(this, DelegateCache.Instance.RenameItem))
                    RefreshPanel();
            }
        }

        /// <summary>
        /// Runs a named report over the selected spools, passing state.OnRename as the rename
        /// callback and keeping the context on state.
        /// </summary>
        private void PreviewSpools(object sender, ItemClickEventArgs e)
        {
            var state = new PreviewSpoolsState();

            // The owner is set before the selection check, so the state is complete before the
            // context is attached.
            state.Owner = this;

            var selection = EditorEventBinder.GetSelectedItems<TSpool>(ItemsView);

            if(selection == null || !selection.Any() || IsActionBlocked(IntConstants.GetValue(8268) != 0))
                return;

            using(var form = new ReportForm(e.Item.Caption))
            {
                EditorEventBinder.Bind(form, IconResource, null, IntConstants.GetValue(8272) != 0);

                if((int)form.ShowDialog(this) != IntConstants.GetValue(8276))
                    return;

                state.Context = new IRunContext(AddinContext.ActiveDocument, form.GetReportName(), SpoolsData, selection);

                if(state.Context.Run(this, state.OnRename))
                    RefreshPanel();
            }
        }

        /// <summary>
        /// Prints the sheet set through SheetSetExporter, which may replace mark by reference; with
        /// no sheets it returns a fixed flag without printing.
        /// </summary>
        private bool ValidateSheets(IEnumerable<ViewSheet> sheets, ref string mark)
        {
            if(sheets == null || !sheets.Any())
                return IntConstants.GetValue(8280) != 0;

            var service = new SheetSetExporter(AddinContext.ActiveDocument, IconResource);

            return service.PrintSheetSet(this, sheets, ref mark);
        }
    }
}
