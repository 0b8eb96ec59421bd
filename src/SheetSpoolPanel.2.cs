using System;
using System.Linq;
using DevExpress.XtraEditors.Controls;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase where TSpool : SpoolSheetBase, new()
    {
        /// <summary>
        /// Event handler that binds both grids and wires all buttons. It keeps no state of its own,
        /// so it can run on any load, even with no spools or packages.
        /// </summary>
        private void InitializeSpoolGrid(object sender, EventArgs e)
        {
            // With no spools, a fresh TSpool stands in, so ConfigureGrid and BuildMenu below
            // still run on an empty grid.
            var spoolTemplate = SpoolsData.FirstOrDefault() ?? new TSpool();
            // Sheet names are read once here and fill the combo items below. Sheets added later do
            // not appear until this runs again.
            var sheetNames = SheetWriter.GetSheetNames(DialogResultProvider.ActiveDocument);
            // Conditions are collected and saved only when none are stored yet. Stored conditions
            // are never overwritten here.
            if (ViewSheetCaster.IsNullOrEmpty(SpoolingConfigurationData.ConditionColors))
            {
                // Union also drops duplicates across the two sources. For example, spools "B",
                // "A", "" and packages "B", "C" give "A", "B", "C", with empty entries excluded
                // and the result sorted.
                SpoolingConfigurationData.SetConditions(ViewSheetCaster.ExcludeEmpty(SpoolsData.Select(a => a.SpoolSheetCondition).Distinct().Union(PreFabPackagesData.Select(b => b.GetSheetCondition()))).OrderBy(d => d).ToArray());
                // Persisting to the document means later openings skip the collection step above.
                ConfigurationHelper.StoreInDocument(DialogResultProvider.ActiveDocument, ConfigurationDataBaseCaster.CastToConfigurationDataBase(SpoolingConfigurationData));
            }

            statusComponent.Register(PreFabGridView);
            SingletonHolder72.Invoke(SpoolsGridControl, SpoolsData);
            var spoolColumns = ColumnViewExtensions.ToColumnQuery<SpoolSheetBase>(ItemsView, null, IntConstants.Get(7740) != 0);
            var spoolConditionColumns = spoolColumns.AddColumn<string>(spoolsColumnPrimary, x => x.SpoolSheetCondition, null, IntConstants.Get(7752) != 0, IntConstants.Get(7756) != 0, IntConstants.Get(7760) != 0, IntConstants.Get(7764) != 0, null, null, null);
            var spoolNameColumns = spoolConditionColumns.AddColumn<string>(spoolsColumnSecondary, x => x.SpoolName, null, IntConstants.Get(7776) != 0, IntConstants.Get(7780) != 0, IntConstants.Get(7784) != 0, IntConstants.Get(7788) != 0, null, null, null);
            var spoolPackageColumns = spoolNameColumns.AddColumn<string>(packageColumn, x => x.PreFabPackageName, null, IntConstants.Get(7800) != 0, IntConstants.Get(7804) != 0, IntConstants.Get(7808) != 0, IntConstants.Get(7812) != 0, null, null, null);
            var spoolLevelColumns = spoolPackageColumns.AddColumn<string>(spoolsColumnTertiary, x => x.Level, null, IntConstants.Get(7824) != 0, IntConstants.Get(7828) != 0, IntConstants.Get(7832) != 0, IntConstants.Get(7836) != 0, null, null, null);
            var spoolStatusColumns = spoolLevelColumns.AddColumn<string>(spoolsExtraColumn, x => x.SpoolStatus, null, IntConstants.Get(7848) != 0, IntConstants.Get(7852) != 0, IntConstants.Get(7856) != 0, IntConstants.Get(7860) != 0, null, null, null);
            var spoolTitleBlockColumns = spoolStatusColumns.AddColumn<string>(NameColumn, x => x.TitleBlock, null, IntConstants.Get(7872) != 0, IntConstants.Get(7876) != 0, IntConstants.Get(7880) != 0, IntConstants.Get(7884) != 0, null, null, null);
            InstanceHolder1248.Invoke(QuillHolder.Invoke(spoolTitleBlockColumns.Build()), false);
            var sheetNameItems = Holder05.Invoke(spoolsComboEditor);
            Sentinel097.Invoke(sheetNameItems, sheetNames);
            FilterOptionSetter.Invoke(StaticInstanceHolder16.Invoke(ItemsView), DevExpress.Utils.DefaultBoolean.True);
            InstanceHolder0864.Invoke(StaticInstanceHolder16.Invoke(ItemsView), DevExpress.Utils.DefaultBoolean.False);
            // Runs after the shared spool columns are built, so type-specific setup is applied on
            // top of them.
            spoolTemplate.ConfigureGrid(ItemsView, DialogResultProvider.ActiveDocument);

            SingletonHolder72.Invoke(PreFabGridControl, PreFabPackagesData);
            var packageColumns = ColumnViewExtensions.ToColumnQuery<IPreFabPackage>(PreFabGridView, null, IntConstants.Get(7900) != 0);
            var packageConditionColumns = packageColumns.AddColumn<string>(packagesColumnA, x => x.SheetCondition, null, IntConstants.Get(7912) != 0, IntConstants.Get(7916) != 0, IntConstants.Get(7920) != 0, IntConstants.Get(7924) != 0, null, null, null);
            var packageNameColumns = packageConditionColumns.AddColumn<string>(ValueColumn, x => x.Name, null, IntConstants.Get(7936) != 0, IntConstants.Get(7940) != 0, IntConstants.Get(7944) != 0, IntConstants.Get(7948) != 0, null, null, null);
            var packageLevelColumns = packageNameColumns.AddColumn<string>(packagesColumnD, x => x.Level, null, IntConstants.Get(7960) != 0, IntConstants.Get(7964) != 0, IntConstants.Get(7968) != 0, IntConstants.Get(7972) != 0, null, null, null);
            var packageTitleBlockColumns = packageLevelColumns.AddColumn<string>(packagesColumn, x => x.TitleBlock, null, IntConstants.Get(7984) != 0, IntConstants.Get(7988) != 0, IntConstants.Get(7992) != 0, IntConstants.Get(7996) != 0, null, null, null);
            var packageStatusColumns = packageTitleBlockColumns.AddColumn<string>(packagesColumnB, x => x.Status, null, IntConstants.Get(8008) != 0, IntConstants.Get(8012) != 0, IntConstants.Get(8016) != 0, IntConstants.Get(8020) != 0, null, null, null);
            InstanceHolder1248.Invoke(Holder43.Invoke(packageStatusColumns.Build()), false);
            // With the text editor disabled, the user can only pick listed entries and cannot type
            // a value.
            TextEditStyleSetter.Invoke(ConfigComboBox, TextEditStyles.DisableTextEditor);
            FilterOptionSetter.Invoke(StaticInstanceHolder16.Invoke(PreFabGridView), DevExpress.Utils.DefaultBoolean.True);
            InstanceHolder0864.Invoke(StaticInstanceHolder16.Invoke(PreFabGridView), DevExpress.Utils.DefaultBoolean.False);
            // The handler is attached before UpdateControlState, so package edits made from here
            // on keep the control state current.
            CellValueEvents.Invoke(PreFabGridView, PreFabGridView_CellValueChanged);
            UpdateControlState();
            Holder0243.Invoke(tabControl, TabControl_SelectedPageChanged);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(GenerateButton), ImageLibrary.Image15812);
            InstanceHolder563.Invoke(GenerateButton, GenerateSheets);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(exportPdfButton), ImageLibrary.Image16102);
            InstanceHolder563.Invoke(exportPdfButton, PreviewPackages);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(exportButton), ImageLibrary.Image16137);
            InstanceHolder563.Invoke(exportButton, PreviewSpools);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(refreshButton), ImageLibrary.Image15083);
            InstanceHolder563.Invoke(refreshButton, RefreshData);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(closeButton), ImageLibrary.Image16015);
            InstanceHolder563.Invoke(closeButton, CloseForm);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(printButton), ImageLibrary.Image15222);
            InstanceHolder563.Invoke(printButton, PrintSheets);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(addPackageButton), ImageLibrary.Image15160);
            InstanceHolder563.Invoke(addPackageButton, CreatePackage);
            Holder0563.Invoke(ImageOptionsAccessor.Invoke(packageButton), ImageLibrary.Image15297);
            InstanceHolder563.Invoke(packageButton, AssignPackages);
            // GetSelectedSpools is passed as a method rather than a list, so the menu can read the
            // selection whenever it needs it.
            spoolTemplate.BuildMenu(mainBar, ItemsView, DialogResultProvider.ActiveDocument, GetSelectedSpools);
            EditorEventBinder.Bind(barManager);
        }
    }
}
