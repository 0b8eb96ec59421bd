/*
 * Loads the active Revit document's assemblies and sheets into the panel's spool and package
 * lists, and turns the selected spools and packages into sheets. LoadSpools and GenerateSheets
 * each pass a context object to a ParameterBuilder progress run. The context does the work through
 * its Load or Generate method. SpoolsData and PreFabPackagesData are shared by the loader, the
 * grids, the cell-change handler and the generator. Closing the form can ask for confirmation
 * first and then generate sheets, depending on DialogResult.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase
        where TSpool : SpoolSheetBase, new()
    {
        /// <summary>
        /// The confirmation is skipped when DialogResult equals the first constant or when
        /// ShouldConfirmClose declines. If the user refuses, e.Cancel is set from a constant and
        /// the method returns before any sheets are generated.
        /// </summary>
        private void SheetSpoolPanel_FormClosing(object sender, FormClosingEventArgs e)
        {
            if ((int)DialogResult != IntConstants.Get(8040) && ShouldConfirmClose(IntConstants.Get(8044) != 0))
            {
                if (!MessageBoxPresenter.Confirm(ResourceStrings.GetString(11967), ResourceStrings.GetString(12119)))
                {
                    e.Cancel = IntConstants.Get(8048) != 0;
                    return;
                }
            }

            // This is reached only when no confirmation was needed or the user accepted it, so a
            // refused close never generates sheets.
            if ((int)DialogResult == IntConstants.Get(8052))
            {
                GenerateSheets(IntConstants.Get(8056) != 0);
            }
        }

        public override bool CanGoBack => IntConstants.Get(8060) != 0;
        /// <summary>
        /// The dialog result comes from SpoolCommandBase.OpenSpoolConfiguration, not from showing
        /// this panel.
        /// </summary>
        public override DialogResult RunDialog() => SpoolCommandBase.OpenSpoolConfiguration();

        public override void Initialize()
        {
            SpoolingConfigurationData = SpoolGenerationCommand.GetSpoolingConfigData();
            // The combo is cleared before AddRange so that calling Initialize again does not
            // duplicate the configuration names.
            ConfigComboBox.Items.Clear();
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection comboBoxItems =
                ConfigComboBox.Items;
            object[] allSheetNames = SpoolingConfigurationData.Items.Select(DelegateCache.Instance.GetConfigurationName).ToArray();
            comboBoxItems.AddRange(allSheetNames);
            // The binding source and the combo both read the same Items collection, so the grid
            // rows and the combo names match.
            SpoolsBindingSource.DataSource = SpoolingConfigurationData.Items;
            ItemsView.RefreshData();
        }

        private void PreFabGridView_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            // The edited row's Value cell is read as text, or null when empty. The change is
            // applied to every spool that the name filter matches.
            CollectionHelper.ForEach<TSpool>(
                FindSpools(PreFabGridView.GetRowCellValue(e.RowHandle, ValueColumn)?.ToString()),
                DelegateCache.Instance.ApplySpoolChange);
        }

        private void RefreshPackageNames()
        {
            PreFabComboBox.Items.Clear();
            DevExpress.XtraEditors.Controls.ComboBoxItemCollection comboBoxItems = PreFabComboBox.Items;
            object[] allPackageNames =
                (PreFabPackagesData.Select(DelegateCache.Instance.GetPackageName)).Distinct().OrderBy(DelegateCache.Instance.SelectSortKey).ToArray();
            comboBoxItems.AddRange(allPackageNames);
        }

        private static ViewSheet[] GetViewSheets()
        {
            return new FilteredElementCollector(AddinContext.ActiveDocument).OfClass(typeof(ViewSheet))
                    .Cast<ViewSheet>().ToArray();
        }

        private void LoadSpools()
        {
            var context = new SheetLoadContext();
            context.Owner = this;
            // Both lists are emptied first so that context.Load fills them from scratch.
            SpoolsData.Clear();
            PreFabPackagesData.Clear();
            Dictionary<ElementId, GeneratorStepRunner.StepInfo> spoolableAssemblies =
                GeneratorStepRunner.GetAssemblies(AddinContext.ActiveDocument);
            context.Assemblies = spoolableAssemblies.Select(DelegateCache.Instance.GetAssemblyInstance).ToArray();
            context.Sheets = GetViewSheets();

            int assemblyInstanceCount = context.Assemblies.Length;

            if ((int)new ParameterBuilder()
                .WithTitle(string.Concat(ResourceStrings.GetString(31122), Text))
                .SetMessage(string.Concat(ResourceStrings.GetString(31139),
                    SheetsTab.Text,
                    ResourceStrings.GetString(31180)))
                .WithTotal(assemblyInstanceCount + IntConstants.Get(8064))
                .Run(context.Load) == IntConstants.Get(8068))
            {
                // When the run returns the matching constant, the lists are cleared again so that
                // no data from that run is kept.
                SpoolsData.Clear();
                PreFabPackagesData.Clear();
            }
        }

        private void RefreshGrids()
        {
            SpoolsGridControl.RefreshDataSource();
            PreFabGridControl.RefreshDataSource();
        }

        public void Reload()
        {
            // The spools are loaded before the refresh so the grids show the new lists.
            LoadSpools();
            RefreshGrids();
        }

        private void GenerateSheets(bool updateSheets)
        {
            var context = new SpoolFilterContext();
            context.Owner = this;
            context.Spools = SpoolsData.Where(DelegateCache.Instance.IsSpoolSelected).ToArray();
            context.Packages = PreFabPackagesData.Where(DelegateCache.Instance.IsPackageSelected).ToArray();

            // When nothing is selected, the method returns without running, reporting or
            // refreshing the grids.
            if (!context.Spools.Any() && !context.Packages.Any())
            {
                return;
            }

            context.SpoolIds = context.Spools.Select(DelegateCache.Instance.GetSpoolId).ToArray();
            context.AffectedItems = new HashSet<ViewSheet>();
            context.Errors = new HashSet<string>();

            var runner = new ParameterBuilder();
            if ((int)runner.WithOwner(this)
                    .WithTitle(ResourceStrings.GetString(31187))
                    .WithTotal(context.Spools.Length + context.Packages.Length)
                    .Run(context.Generate) == IntConstants.Get(8072))
            {
                MessageBoxPresenter.ShowMessage(ResourceStrings.GetString(31220), ResourceStrings.GetString(11424));
            }

            if (context.Errors.Any())
            {
                HashSet<string> validatedErrors = context.Errors;
                string[] ignoredErrors = new string[IntConstants.Get(8076)];
                ignoredErrors[IntConstants.Get(8080)] = ResourceStrings.GetString(31261);
                // Errors that match the entries in ignoredErrors are removed before the rest are
                // joined into one warning.
                context.Errors = new HashSet<string>(CollectionHelper.Filter<string>(validatedErrors, ignoredErrors, IntConstants.Get(8084)));
                MessageBoxPresenter.ShowWarning(string.Join(ResourceStrings.GetString(31346), context.Errors),
                    string.Concat(Text, ResourceStrings.GetString(31353)));
            }

            if (updateSheets)
            {
                // Only the sheets that the generation run collected in AffectedItems are opened.
                bool wasUpdated = SheetWriter.OpenSheets(new UIDocument(AddinContext.ActiveDocument), context.AffectedItems);
            }

            RefreshGrids();
        }

        private IEnumerable<TSpool> FindSpools(string name)
        {
            var filter = new SpoolNameFilter();
            filter.Name = name;
            // Where is deferred, so the match runs against SpoolsData at the moment the caller
            // enumerates the result.
            return SpoolsData.Where(filter.Matches);
        }
    }
}
