/*
 * Hosts a form for the sheet type TSpool with two grids on separate tabs, one for spools and one
 * for prefab packages, plus toolbar buttons. The constructor runs in a fixed order:
 * pre-initialization, then storing the generator, caption and icon, loading spool generation
 * settings for the active document, building the controls, and finally wiring the view activation
 * action, the prefab package processor, the close events and the grid bindings. The spool and
 * package rows live in two binding lists owned by the panel. The private properties below only
 * hand out the stored references.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using alleBex.Core.Revit.Spooling;
using alleBex.Core.Revit.UI;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace alleBex
{
    internal partial class SheetSpoolPanel<TSpool> : SelectionFilterFormBase where TSpool : SpoolSheetBase, new()
    {
        private readonly ISheetGenerator sheetGeneratorRef;
        private readonly SpoolGenerationData spoolGenerationSettings;
        private readonly Stream iconStream;
        private readonly PreFabPackageProcessor preFabWorker;
        /// <summary>
        /// Unlike the other data fields this one is not readonly; it stays null until the
        /// SpoolingConfigurationData setter assigns it.
        /// </summary>
        private IConditionColorSource spoolingConfigStore;
        private IContainer components;
        private GridControl SpoolsGridControl;
        private GridView ItemsView;
        private GridColumn spoolsColumnPrimary;
        private GridColumn spoolsColumnSecondary;
        private GridColumn spoolsColumnTertiary;
        private ActionButton viewLifecycle;
        private GridColumn NameColumn;
        private RepositoryItemComboBox spoolsComboEditor;
        private BarManager barManager;
        private Bar mainBar;
        private BarButtonItem GenerateButton;
        private BarButtonItem exportButton;
        private BarButtonItem refreshButton;
        private BarButtonItem closeButton;
        private BarButtonItem printButton;
        private BarDockControl dockTop;
        private BarDockControl dockBottom;
        private BarDockControl dockLeft;
        private BarDockControl dockRight;
        private XtraTabControl tabControl;
        private XtraTabPage SheetsTab;
        private XtraTabPage SpoolsTab;
        private GridColumn packageColumn;
        private GridControl PreFabGridControl;
        private GridView PreFabGridView;
        private GridColumn packagesColumnA;
        private GridColumn packagesColumnB;
        private GridColumn ValueColumn;
        private GridColumn packagesColumnD;
        private GridColumn packagesColumn;
        private BarButtonItem addPackageButton;
        private BarButtonItem packageButton;
        private StandaloneBarDockControl standaloneDockTop;
        private StandaloneBarDockControl standaloneDockBottom;
        private Bar packagesBar;
        private RepositoryItemComboBox PreFabComboBox;
        private RepositoryItemComboBox ConfigComboBox;
        private StatusComponent statusComponent;
        private BindingSource SpoolsBindingSource;
        private GridColumn spoolsExtraColumn;
        private BarButtonItem exportPdfButton;
        /// <summary>
        /// Both lists are created with the instance and, being readonly, remain the same objects
        /// for the panel's life, so anything bound to them never needs re-pointing.
        /// </summary>
        private readonly BindingList<TSpool> spoolsList = new BindingList<TSpool>();
        private readonly BindingList<IPreFabPackage> packagesList = new BindingList<IPreFabPackage>();

        public SheetSpoolPanel(ISheetGenerator sheetGenerator, string caption, Stream iconResource) : base()
        {
            PreInitialize();

            sheetGeneratorRef = sheetGenerator;
            // Settings are read once here for the active document; the panel keeps that object,
            // and the prefab processor is later given the same one.
            spoolGenerationSettings = ConfigurationHelper.LoadConfiguration<SpoolGenerationData>(AddinContext.ActiveDocument);
            Text = caption;
            iconStream = iconResource;

            InitializeComponent();
            InitializeControls();
            // viewLifecycle is dereferenced here, so the two initialization calls above must have
            // set it; OnViewActivated then runs whenever that control fires its action.
            viewLifecycle.SetAction(new Action(OnViewActivated));

            // This has to follow the settings load, because SpoolGenerationConfig returns the
            // readonly field, which would still be null earlier in the constructor.
            preFabWorker = new PreFabPackageProcessor(AddinContext.ActiveDocument, SpoolGenerationConfig, this);
            // WinForms raises FormClosing before FormClosed, so closeHandler always runs ahead of
            // closedHandler.
            FormClosing += closeHandler;
            FormClosed += closedHandler;
            // Each grid view is registered with the panel's binding under its tab page's caption,
            // so the tab texts set during initialization also name the bindings.
            IGridBinding<TSpool> spoolView = BindingExtensions.GetBinding(this).
                ToControl<TSpool>(ItemsView, SheetsTab.Text);
            IGridBinding<IPreFabPackage> packageView = BindingExtensions.GetBinding(this).
                ToControl<IPreFabPackage>(PreFabGridView, SpoolsTab.Text);
        }

        private BindingList<TSpool> SpoolsData
        {
            get { return spoolsList; }
        }
        private BindingList<IPreFabPackage> PreFabPackagesData
        {
            get { return packagesList; }
        }

        private ISheetGenerator SheetGenerator
        {
            get { return sheetGeneratorRef; }
        }
        private SpoolGenerationData SpoolGenerationConfig
        {
            get { return spoolGenerationSettings; }
        }
        private Stream IconResource
        {
            get { return iconStream; }
        }

        private PreFabPackageProcessor PreFabPackageWorker
        {
            get
            {
                return preFabWorker;
            }
        }
        private IConditionColorSource SpoolingConfigurationData
        {
            // Returns null until a value has been assigned through the setter.
            get { return spoolingConfigStore; }
            set { spoolingConfigStore = value; }
        }
    }
}
