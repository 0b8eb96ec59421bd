/*
 * Sets up the spool sheet panel's two grids and its toolbar. If no condition colors are stored
 * yet, it seeds them from the spool and package conditions and saves them to the active document.
 * It binds SpoolsData to the spools grid and PreFabPackagesData to the package grid, building each
 * column set through chained AddColumn calls. It then hooks cell editing, tab changes and toolbar
 * clicks, and hands the spools view, the bar and a selection callback to the spool template for
 * its own grid setup and menu.
 */
using System;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Framework;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase where TSpool : SpoolSheetBase, new()
    {
        /// <summary>
        /// Runs as an event handler. Every hookup below uses +=, so each run adds one more
        /// subscription per event.
        /// </summary>
        private void InitializeSpoolGrid(object sender, EventArgs e)
        {
            // With no spools, a fresh TSpool stands in, so ConfigureGrid and BuildMenu below
            // still run on an empty grid.
            var spoolTemplate = SpoolsData.FirstOrDefault() ?? new TSpool();
            // Fetched up front and used only to fill the combo editor's items further down.
            var sheetNames = SheetWriter.GetSheetNames(AddinContext.ActiveDocument);
            // Conditions are seeded only when ConditionColors is null or empty, so conditions
            // already stored are kept.
            if (CollectionHelper.IsNullOrEmpty(SpoolingConfigurationData.ConditionColors))
            {
                // Unions the distinct spool conditions with the package conditions, drops null or
                // empty entries and sorts them. For example, spools "B", "A", "A" and packages
                // "C", "" give ["A", "B", "C"].
                SpoolingConfigurationData.SetConditions(SpoolsData.Select(a => a.SpoolSheetCondition).Distinct().Union(PreFabPackagesData.Select(b => b.GetSheetCondition())).Where(item => !string.IsNullOrEmpty(item)).OrderBy(d => d).ToArray());
                // Stores the freshly seeded conditions in the active document's configuration
                // right after setting them.
                ConfigurationHelper.StoreInDocument(AddinContext.ActiveDocument, SpoolingConfigurationData as ConfigurationDataBase);
            }

            // Coloring is attached to the package view here, before that grid gets its data
            // source.
            statusComponent.AddColoringToView(PreFabGridView);
            SpoolsGridControl.DataSource = SpoolsData;
            // The query is typed to SpoolSheetBase, so the column lambdas read only base-class
            // members whatever TSpool is.
            var spoolColumns = ColumnViewExtensions.ToColumnQuery<SpoolSheetBase>(ItemsView, null, IntConstants.Get(7740) != 0);
            // Each AddColumn returns the query that the next call extends. Build at the end of the
            // chain yields the view, which is cast to GridView to hide its group panel. The flag
            // arguments come from IntConstants lookups.
            var spoolConditionColumns = spoolColumns.AddColumn<string>(spoolsColumnPrimary, x => x.SpoolSheetCondition, null, IntConstants.Get(7752) != 0, IntConstants.Get(7756) != 0, IntConstants.Get(7760) != 0, IntConstants.Get(7764) != 0, null, null, null);
            var spoolNameColumns = spoolConditionColumns.AddColumn<string>(spoolsColumnSecondary, x => x.SpoolName, null, IntConstants.Get(7776) != 0, IntConstants.Get(7780) != 0, IntConstants.Get(7784) != 0, IntConstants.Get(7788) != 0, null, null, null);
            var spoolPackageColumns = spoolNameColumns.AddColumn<string>(packageColumn, x => x.PreFabPackageName, null, IntConstants.Get(7800) != 0, IntConstants.Get(7804) != 0, IntConstants.Get(7808) != 0, IntConstants.Get(7812) != 0, null, null, null);
            var spoolLevelColumns = spoolPackageColumns.AddColumn<string>(spoolsColumnTertiary, x => x.Level, null, IntConstants.Get(7824) != 0, IntConstants.Get(7828) != 0, IntConstants.Get(7832) != 0, IntConstants.Get(7836) != 0, null, null, null);
            var spoolStatusColumns = spoolLevelColumns.AddColumn<string>(spoolsExtraColumn, x => x.SpoolStatus, null, IntConstants.Get(7848) != 0, IntConstants.Get(7852) != 0, IntConstants.Get(7856) != 0, IntConstants.Get(7860) != 0, null, null, null);
            var spoolTitleBlockColumns = spoolStatusColumns.AddColumn<string>(NameColumn, x => x.TitleBlock, null, IntConstants.Get(7872) != 0, IntConstants.Get(7876) != 0, IntConstants.Get(7880) != 0, IntConstants.Get(7884) != 0, null, null, null);
            ((GridView)spoolTitleBlockColumns.Build()).OptionsView.ShowGroupPanel = false;
            var sheetNameItems = spoolsComboEditor.Items;
            // AddRange appends, so any items already in the combo editor stay.
            sheetNameItems.AddRange(sheetNames);
            ItemsView.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            // Copying is allowed without column headers, so copied cells carry only their values.
            ItemsView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            // Runs after the standard spool columns and clipboard options are set on ItemsView.
            spoolTemplate.ConfigureGrid(ItemsView, AddinContext.ActiveDocument);

            PreFabGridControl.DataSource = PreFabPackagesData;
            // Typed to IPreFabPackage, so this second chain reads package members the same way the
            // spool chain reads spool members.
            var packageColumns = ColumnViewExtensions.ToColumnQuery<IPreFabPackage>(PreFabGridView, null, IntConstants.Get(7900) != 0);
            var packageConditionColumns = packageColumns.AddColumn<string>(packagesColumnA, x => x.SheetCondition, null, IntConstants.Get(7912) != 0, IntConstants.Get(7916) != 0, IntConstants.Get(7920) != 0, IntConstants.Get(7924) != 0, null, null, null);
            var packageNameColumns = packageConditionColumns.AddColumn<string>(ValueColumn, x => x.Name, null, IntConstants.Get(7936) != 0, IntConstants.Get(7940) != 0, IntConstants.Get(7944) != 0, IntConstants.Get(7948) != 0, null, null, null);
            var packageLevelColumns = packageNameColumns.AddColumn<string>(packagesColumnD, x => x.Level, null, IntConstants.Get(7960) != 0, IntConstants.Get(7964) != 0, IntConstants.Get(7968) != 0, IntConstants.Get(7972) != 0, null, null, null);
            var packageTitleBlockColumns = packageLevelColumns.AddColumn<string>(packagesColumn, x => x.TitleBlock, null, IntConstants.Get(7984) != 0, IntConstants.Get(7988) != 0, IntConstants.Get(7992) != 0, IntConstants.Get(7996) != 0, null, null, null);
            var packageStatusColumns = packageTitleBlockColumns.AddColumn<string>(packagesColumnB, x => x.Status, null, IntConstants.Get(8008) != 0, IntConstants.Get(8012) != 0, IntConstants.Get(8016) != 0, IntConstants.Get(8020) != 0, null, null, null);
            ((GridView)packageStatusColumns.Build()).OptionsView.ShowGroupPanel = false;
            // DisableTextEditor stops typing in ConfigComboBox, so a value can only be picked from
            // its list.
            ConfigComboBox.TextEditStyle = TextEditStyles.DisableTextEditor;
            PreFabGridView.OptionsClipboard.AllowCopy = DevExpress.Utils.DefaultBoolean.True;
            PreFabGridView.OptionsClipboard.CopyColumnHeaders = DevExpress.Utils.DefaultBoolean.False;
            // Subscribed only after the package grid is bound and its columns are built.
            PreFabGridView.CellValueChanged += PreFabGridView_CellValueChanged;
            // Called before the tab-change handler and the toolbar handlers are attached.
            UpdateControlState();
            tabControl.SelectedPageChanged += TabControl_SelectedPageChanged;
            // Each toolbar button gets its image first and then its ItemClick handler.
            GenerateButton.ImageOptions.Image = ImageLibrary.Image15812;
            GenerateButton.ItemClick += GenerateSheets;
            exportPdfButton.ImageOptions.Image = ImageLibrary.Image16102;
            exportPdfButton.ItemClick += PreviewPackages;
            exportButton.ImageOptions.Image = ImageLibrary.Image16137;
            exportButton.ItemClick += PreviewSpools;
            refreshButton.ImageOptions.Image = ImageLibrary.Image15083;
            refreshButton.ItemClick += RefreshData;
            closeButton.ImageOptions.Image = ImageLibrary.Image16015;
            closeButton.ItemClick += CloseForm;
            printButton.ImageOptions.Image = ImageLibrary.Image15222;
            printButton.ItemClick += PrintSheets;
            addPackageButton.ImageOptions.Image = ImageLibrary.Image15160;
            addPackageButton.ItemClick += CreatePackage;
            packageButton.ImageOptions.Image = ImageLibrary.Image15297;
            packageButton.ItemClick += AssignPackages;
            // GetSelectedSpools is passed as a delegate, not a list, so the template obtains the
            // selection by calling it.
            spoolTemplate.BuildMenu(mainBar, ItemsView, AddinContext.ActiveDocument, GetSelectedSpools);
            // Registered last, after all bar items, including those added by BuildMenu, exist.
            EditorEventBinder.Register(barManager);
        }
    }
}
