/*
 * Wires the selection filters into the add-in. ColumnHeaders holds column captions that callers
 * set, and SelectionFilterPane describes the dockable pane. At startup SelectionFilterApplication
 * moves a settings file from its legacy application-data location to the per-user path, then
 * registers the pane. Import and export use DevExpress file dialogs limited to .eVFilter files,
 * and JsonLoader to read or write arrays of filters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DevExpress.XtraEditors;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.SelectionFilter;

namespace alleBex
{
    /// <summary>
    /// Static captions shared across the process; they stay null until a caller assigns them, and
    /// nothing here gives them defaults.
    /// </summary>
    internal static class ColumnHeaders
    {
        private static string nameColumnText;
        private static string groupColumnText;
        private static string subGroupColumnText;
        private static string isNetworkColumnText;

        public static string NameColumnText
        {
            get => nameColumnText;
            set => nameColumnText = value;
        }

        public static string GroupColumnText
        {
            get => groupColumnText;
            set => groupColumnText = value;
        }

        public static string SubGroupColumnText
        {
            get => subGroupColumnText;
            set => subGroupColumnText = value;
        }

        public static string IsNetworkColumnText
        {
            get => isNetworkColumnText;
            set => isNetworkColumnText = value;
        }
    }

    internal class SelectionFilterPane : DockablePaneBase<FilterRecord>
    {
        private readonly string paneTitle =
            string.Concat(
                string.Empty,
                ResourceStrings.GetString(3539),
                new ResourceLocator().Name);

        private readonly DockPosition initialDockPosition = (DockPosition) IntConstants.Get(14864);

        public override string PaneName =>
            nameof(SelectionFilterPane);

        public override string PaneTitle => paneTitle;
        public override string PaneSubtitle => string.Empty;

        public override DockPosition InitialDockPosition => initialDockPosition;

        /// <summary>
        /// A new DockablePaneId is built on every read, but always from the same fixed GUID, so
        /// every read names the same pane.
        /// </summary>
        public override DockablePaneId PaneId =>
            new DockablePaneId(new Guid("5f0d6d3e-2c4b-4e8a-9b1f-7a3c2e9d4b61"));
    }

    internal class SelectionFilterApplication : IAppLifecycle
    {
        private static string paneIdValue;

        private static readonly HashSet<BuiltInCategory> containerCategories;

        internal const string FilterFileExtension = ".eVFilter";

        /// <summary>
        /// The old location under the application data folder, built from two resource-string
        /// parts; only OnStartup reads it, to migrate an earlier file.
        /// </summary>
        private static string LegacyStoragePath => Path.Combine(
           AddinContext.ApplicationDataFolder, ResourceStrings.GetString(3542),
           ResourceStrings.GetString(52948));

        internal static string PaneIdValue
        {
            get => paneIdValue;
            set => paneIdValue = value;
        }

        public bool OnStartup(UIControlledApplication application)
        {
            // Migration runs only when the per-user file is missing and the legacy one exists, so
            // an existing user file is never replaced.
            if (!File.Exists(SelectionFilterRememberedData.UserStoragePath) &&
                File.Exists(LegacyStoragePath))
            {
                FileRelocator.Move(LegacyStoragePath, SelectionFilterRememberedData.UserStoragePath);
            }
            ElementCollector.RegisterPane<SelectionFilterPane,
                FilterRecord>();
            // The startup result is whether a constant is nonzero, not the outcome of the
            // migration or the registration.
            return IntConstants.Get(14868) != 0;
        }

        public void OnShutdown(UIControlledApplication application)
        {
        }

        internal static HashSet<BuiltInCategory> ContainerCategories => containerCategories;

        internal static alleBex.Core.Revit.SelectionFilter.SelectionFilter[] ImportFilters(string initialDirectory)
        {
            // Starts as an empty array, so a cancelled dialog and a null load both yield an empty
            // result rather than null.
            var filters = Array.Empty<alleBex.Core.Revit.SelectionFilter.SelectionFilter>();
            var xtraOpenFileDialog = EditorEventBinder.CreateDialog<XtraOpenFileDialog>(
                "*" + FilterFileExtension + "|*" + FilterFileExtension, initialDirectory,
               ResourceStrings.GetString(53013));
            try
            {
                // The dialog result, cast to int, is compared with a constant; any other result
                // returns the empty array without reading a file.
                if ((int) xtraOpenFileDialog.ShowDialog() != IntConstants.Get(14872))
                {
                    return filters;
                }
                // The two loader flags are constants turned into booleans; ?? swaps a null load
                // for the empty array.
                filters = JsonLoader.Load<alleBex.Core.Revit.SelectionFilter.SelectionFilter[]>(
                    xtraOpenFileDialog.FileName, IntConstants.Get(14876) != 0, IntConstants.Get(14880) != 0) ?? filters;
                if (filters == null || !filters.Cast<object>().Any())
                {
                    MessageBoxPresenter.Show(ResourceStrings.GetString(53074),
                       ResourceStrings.GetString(2972));
                }
                return filters;
            }
            finally
            {
                xtraOpenFileDialog?.Dispose();
            }
        }

        internal static bool ExportFilters(IEnumerable<alleBex.Core.Revit.SelectionFilter.SelectionFilter> filters,
            string initialDirectory)
        {
            if (filters == null || !filters.Cast<object>().Any())
            {
                return IntConstants.Get(14884) != 0;
            }
            var xtraSaveFileDialog = EditorEventBinder.CreateDialog<XtraSaveFileDialog>(
                "*" + FilterFileExtension + "|*" + FilterFileExtension, initialDirectory,
               ResourceStrings.GetString(53013));
            try
            {
                // Only the matching dialog result saves. IsNetworkFilter on each copy takes the
                // value from a fresh SelectionFilter, whose default is false, so the saved file
                // marks no filter as a network one.
                if ((int) xtraSaveFileDialog.ShowDialog() == IntConstants.Get(14888))
                {
                    // The property setter runs on the values returned by DeepClone, not on the filters
                    // passed in. ToArray materializes the sequence so the save receives a fixed
                    // array.
                    JsonLoader.Save(CollectionHelper.ForEach(filters.Select((alleBex.Core.Revit.SelectionFilter.SelectionFilter filter) => ResourceLoader.DeepClone(filter)),
                        (alleBex.Core.Revit.SelectionFilter.SelectionFilter filter) => filter.IsNetworkFilter = new alleBex.Core.Revit.SelectionFilter.SelectionFilter().IsNetworkFilter).ToArray(),
                        xtraSaveFileDialog.FileName);
                    return IntConstants.Get(14892) != 0;
                }
            }
            finally
            {
                xtraSaveFileDialog?.Dispose();
            }
            return IntConstants.Get(14896) != 0;
        }
        /// <summary>
        /// The category set is built from an array whose size and two entries come from constants.
        /// The HashSet drops any duplicate categories.
        /// </summary>
        static SelectionFilterApplication()
        {
            // Slots that neither assignment fills keep default(BuiltInCategory), value 0, and go
            // into the set as well; if both index constants are equal, the second assignment
            // overwrites the first.
            var categories = new BuiltInCategory[IntConstants.Get(14900)];
            categories[IntConstants.Get(14904)] = (BuiltInCategory) IntConstants.Get(14908);
            categories[IntConstants.Get(14912)] = (BuiltInCategory) IntConstants.Get(14916);
            containerCategories = new HashSet<BuiltInCategory>(categories);
        }
    }
}
