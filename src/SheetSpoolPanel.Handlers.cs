using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using alleBex.Core.Revit.UI;
using View = Autodesk.Revit.DB.View;

namespace alleBex
{
    /// <summary>
    /// The spool sheet panel's controls, its handlers, and the steps of its loads and generations: the Sheets tab
    /// lists the spools (the model's assemblies), the Spools tab the packages.
    /// </summary>
    internal partial class SheetSpoolPanel<TSpool>
    {
        private FormClosingEventHandler closeHandler;
        private FormClosedEventHandler closedHandler;

        /// <summary>Whether the assemblies' views are cropped, as the template picker last set it.</summary>
        private bool cropViews;

        #region Designer
        private void InitializeComponent()
        {
            components = new Container();
            barManager = new BarManager(components);
            dockTop = new BarDockControl();
            dockBottom = new BarDockControl();
            dockLeft = new BarDockControl();
            dockRight = new BarDockControl();
            standaloneDockTop = new StandaloneBarDockControl();
            standaloneDockBottom = new StandaloneBarDockControl();
            GenerateButton = new BarButtonItem { Caption = "Assign template" };
            addPackageButton = new BarButtonItem { Caption = "Create package" };
            exportButton = new BarButtonItem { Caption = "Rename spools" };
            refreshButton = new BarButtonItem { Caption = "Export" };
            printButton = new BarButtonItem { Caption = "Save print set" };
            closeButton = new BarButtonItem { Caption = "OK" };
            packageButton = new BarButtonItem { Caption = "Assign packages" };
            exportPdfButton = new BarButtonItem { Caption = "Rename packages" };
            tabControl = new XtraTabControl();
            SheetsTab = new XtraTabPage();
            SpoolsTab = new XtraTabPage();
            SpoolsGridControl = new GridControl();
            ItemsView = new GridView();
            spoolsColumnPrimary = new GridColumn { Caption = "Condition", VisibleIndex = 0 };
            spoolsColumnSecondary = new GridColumn { Caption = "Spool", VisibleIndex = 1 };
            packageColumn = new GridColumn { Caption = "Package", VisibleIndex = 2 };
            spoolsColumnTertiary = new GridColumn { Caption = "Level", VisibleIndex = 3 };
            spoolsExtraColumn = new GridColumn { Caption = "Status", VisibleIndex = 4 };
            NameColumn = new GridColumn { Caption = "Title Sheet Template", VisibleIndex = 5 };
            PreFabGridControl = new GridControl();
            PreFabGridView = new GridView();
            packagesColumnA = new GridColumn { Caption = "Condition", VisibleIndex = 0 };
            ValueColumn = new GridColumn { Caption = "Package", VisibleIndex = 1 };
            packagesColumnD = new GridColumn { Caption = "Level", VisibleIndex = 2 };
            packagesColumn = new GridColumn { Caption = "Title Sheet Template", VisibleIndex = 3 };
            packagesColumnB = new GridColumn { Caption = "Status", VisibleIndex = 4 };
            spoolsComboEditor = new RepositoryItemComboBox();
            PreFabComboBox = new RepositoryItemComboBox();
            ConfigComboBox = new RepositoryItemComboBox();
            SpoolsBindingSource = new BindingSource(components);
            statusComponent = new StatusComponent(components);
            viewLifecycle = new ActionButton();
            ((ISupportInitialize)barManager).BeginInit();
            ((ISupportInitialize)tabControl).BeginInit();
            ((ISupportInitialize)statusComponent).BeginInit();
            SuspendLayout();
            // barManager: the form's bar, and the Spools tab's own bar
            barManager.DockControls.Add(dockTop);
            barManager.DockControls.Add(dockBottom);
            barManager.DockControls.Add(dockLeft);
            barManager.DockControls.Add(dockRight);
            barManager.DockControls.Add(standaloneDockTop);
            barManager.DockControls.Add(standaloneDockBottom);
            barManager.Form = this;
            barManager.Items.AddRange(new BarItem[] { GenerateButton, addPackageButton, exportButton, refreshButton, printButton, closeButton, packageButton, exportPdfButton });
            mainBar = new Bar(barManager, "Sheets");
            mainBar.DockStyle = BarDockStyle.Top;
            mainBar.AddItem(GenerateButton);
            mainBar.AddItem(addPackageButton);
            mainBar.AddItem(exportButton);
            mainBar.AddItem(refreshButton);
            mainBar.AddItem(printButton);
            mainBar.AddItem(closeButton);
            packagesBar = new Bar(barManager, "Spools");
            packagesBar.DockStyle = BarDockStyle.Standalone;
            packagesBar.StandaloneBarDockControl = standaloneDockTop;
            packagesBar.AddItem(packageButton);
            packagesBar.AddItem(exportPdfButton);
            foreach (BarDockControl dock in new[] { dockTop, dockBottom, dockLeft, dockRight })
            {
                dock.CausesValidation = false;
                dock.Manager = barManager;
                dock.Size = Size.Empty;
            }
            dockTop.Dock = DockStyle.Top;
            dockBottom.Dock = DockStyle.Bottom;
            dockLeft.Dock = DockStyle.Left;
            dockRight.Dock = DockStyle.Right;
            standaloneDockTop.AutoSize = true;
            standaloneDockTop.Dock = DockStyle.Top;
            standaloneDockTop.Manager = barManager;
            standaloneDockBottom.AutoSize = true;
            standaloneDockBottom.Dock = DockStyle.Top;
            standaloneDockBottom.Manager = barManager;
            // the grids
            SpoolsGridControl.Dock = DockStyle.Fill;
            SpoolsGridControl.MainView = ItemsView;
            ItemsView.GridControl = SpoolsGridControl;
            ItemsView.Columns.AddRange(new[] { spoolsColumnPrimary, spoolsColumnSecondary, packageColumn, spoolsColumnTertiary, spoolsExtraColumn, NameColumn });
            PreFabGridControl.Dock = DockStyle.Fill;
            PreFabGridControl.MainView = PreFabGridView;
            PreFabGridView.GridControl = PreFabGridControl;
            PreFabGridView.Columns.AddRange(new[] { packagesColumnA, ValueColumn, packagesColumnD, packagesColumn, packagesColumnB });
            // the tabs
            tabControl.Dock = DockStyle.Fill;
            tabControl.SelectedTabPage = SheetsTab;
            tabControl.TabPages.AddRange(new XtraTabPage[] { SheetsTab, SpoolsTab });
            SheetsTab.Text = "Sheets";
            SheetsTab.Controls.Add(SpoolsGridControl);
            SheetsTab.Controls.Add(standaloneDockBottom);
            SpoolsTab.Text = "Spools";
            SpoolsTab.Controls.Add(PreFabGridControl);
            SpoolsTab.Controls.Add(standaloneDockTop);
            // the status colours: the conditions' colours paint the package rows and the condition list
            statusComponent.DataSource = SpoolsBindingSource;
            statusComponent.StatusComboBox = ConfigComboBox;
            // viewLifecycle: reloads the rows from the model
            viewLifecycle.ButtonText = "Reload";
            viewLifecycle.Dock = DockStyle.Bottom;
            // SheetSpoolPanel
            ClientSize = new Size(760, 480);
            Controls.Add(tabControl);
            Controls.Add(viewLifecycle);
            Controls.Add(dockLeft);
            Controls.Add(dockRight);
            Controls.Add(dockBottom);
            Controls.Add(dockTop);
            tabControl.BringToFront();
            StartPosition = FormStartPosition.CenterParent;
            ((ISupportInitialize)barManager).EndInit();
            ((ISupportInitialize)tabControl).EndInit();
            ((ISupportInitialize)statusComponent).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Start
        /// <summary>Makes the handlers that the constructor attaches, before anything else is made.</summary>
        private void PreInitialize()
        {
            closeHandler = SheetSpoolPanel_FormClosing;
            closedHandler = (sender, e) => GeneratorStepRunner.Run();
        }

        /// <summary>Reads the conditions and the rows, and binds the grids as the form loads.</summary>
        private void InitializeControls()
        {
            EditorEventBinder.Bind(this, IconResource, null, true);
            Initialize();
            LoadSpools();
            Load += InitializeSpoolGrid;
        }

        /// <summary>Reads the rows again from the model, as the host's view shows it now.</summary>
        private void OnViewActivated() => RefreshPanel();
        #endregion

        #region Handlers
        /// <summary>The Generate button: assigns a template to the selected rows of the tab shown.</summary>
        private void GenerateSheets(object sender, ItemClickEventArgs e)
        {
            if (tabControl.SelectedTabPage == SpoolsTab)
            {
                GenerateSpools();
            }
            else
            {
                GenerateSheets();
            }
        }

        /// <summary>The export button: writes the selected rows of the tab shown to a file.</summary>
        private void RefreshData(object sender, ItemClickEventArgs e)
        {
            if (tabControl.SelectedTabPage == SpoolsTab)
            {
                ExportPackages();
            }
            else
            {
                ExportSpools();
            }
        }

        /// <summary>Closes the panel with OK, which makes the sheets of the rows given a template.</summary>
        private void CloseForm(object sender, ItemClickEventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>Saves the sheets of the selected rows of the tab shown as a print set.</summary>
        private void PrintSheets(object sender, ItemClickEventArgs e)
        {
            IEnumerable<ViewSheet> sheets = tabControl.SelectedTabPage == SpoolsTab
                ? EditorEventBinder.GetSelectedItems<IPreFabPackage>(PreFabGridView).Select(p => p.Sheet).ToArray()
                : GetSelectedSpools().Select(s => s.ViewSheet).ToArray();
            string setName = printSetName;
            if (ValidateSheets(sheets, ref setName))
            {
                printSetName = setName;
            }
        }

        private string printSetName = "";

        private void TabControl_SelectedPageChanged(object sender, TabPageChangedEventArgs e) => UpdateControlState();

        /// <summary>The buttons of the Generate bar that work on the tab shown.</summary>
        private void UpdateControlState()
        {
            bool spools = tabControl.SelectedTabPage != SpoolsTab;
            addPackageButton.Enabled = spools;
            exportButton.Enabled = spools;
        }
        #endregion

        #region Helpers
        private SpoolSheetBase[] GetSelectedSpools() => EditorEventBinder.GetSelectedItems<TSpool>(ItemsView).ToArray();

        /// <summary>Whether rows were given a template that no sheet has yet.</summary>
        private bool HasPendingChanges => SpoolsData.Any(s => s.IsDefined) || PreFabPackagesData.Any(p => p.IsDefined);

        /// <summary>Whether closing asks first: always, or with <paramref name="onlyWithChanges"/> only when templates are pending.</summary>
        private bool ShouldConfirmClose(bool onlyWithChanges) => !onlyWithChanges || HasPendingChanges;

        /// <summary>With <paramref name="ask"/>, whether the user declines to assign templates.</summary>
        private bool ShouldCancelGeneration(bool ask) =>
            ask && !MessageBoxPresenter.Confirm("Assign a title sheet template to the selected rows?", Text);

        /// <summary>Whether templates are pending, which an action that changes the model would lose; with <paramref name="warn"/> the user is told.</summary>
        private bool IsActionBlocked(bool warn)
        {
            if (HasPendingChanges && warn)
            {
                MessageBoxPresenter.ShowWarning("Close the panel with OK to make the pending sheets first.", Text);
            }
            return HasPendingChanges;
        }

        /// <summary>Shows the rows' new templates; the sheets are made when the panel closes with OK.</summary>
        private void FinishGeneration(bool cropAssemblyViews)
        {
            cropViews = cropAssemblyViews;
            RefreshItems();
        }

        private void RefreshItems()
        {
            ItemsView.RefreshData();
            PreFabGridView.RefreshData();
        }

        /// <summary>Reads the rows again from the model.</summary>
        private void RefreshPanel()
        {
            Reload();
            UpdateControlState();
        }

        /// <summary>Logs each exported cell of a spool.</summary>
        private void FormatSpoolCell(GridColumn column, object value) => exportLog.Debug(SheetsTab.Text + " " + column.Caption + ": " + value);

        /// <summary>Logs each exported cell of a package.</summary>
        private void FormatPackageCell(GridColumn column, object value) => exportLog.Debug(SpoolsTab.Text + " " + column.Caption + ": " + value);

        private readonly Talnelia.Util.Logging.Logger exportLog = AddinContext.CreateLogger(typeof(SheetSpoolPanel<TSpool>), "Export");

        /// <summary>
        /// Makes the views of <paramref name="item"/>'s sheet, after the ones of an earlier generation (the assembly's, and
        /// the ones on its sheet) are deleted: its 3D view, its front elevation, its section and its part list.
        /// </summary>
        private ElementId[] CreateSpoolViews(TSpool item)
        {
            Document document = item.Spool.Document;
            var context = new OperationContext { Element = item.Spool };
            bool assignTemplate = SpoolGenerationCommand.GetAssignTemplateSetting();
            var viewIds = new List<ElementId>();
            var oldViews = new HashSet<ElementId>(new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().Where(v => v.AssociatedAssemblyInstanceId == item.SpoolId).Select(v => v.Id));
            oldViews.UnionWith(item.ViewSheet?.GetAllPlacedViews() ?? new HashSet<ElementId>());
            ElementQueries.RunInTransaction(document, "Views " + item.Name, () => oldViews.ToList().ForEach(id => document.Delete(id)));
            var view3D = new Assembly3DViewBuilder();
            view3D.Execute(context, document);
            view3D.PlaceAnnotations(context, document);
            viewIds.Add(view3D.CreateView3D(document, item.Spool, item.Name + " 3D", assignTemplate).Id);
            ElementQueries.RunInTransaction(document, "Views " + item.Name, () =>
            {
                var front = new AssemblyDetailViewFactory(AssemblyDetailViewOrientation.ElevationFront, assignTemplate) { ViewName = item.Name + " Front" };
                front.Execute(context, document);
                front.PlaceAnnotations(context, document);
                viewIds.Add(front.CreateViewSection(document, item.SpoolId).Id);
                var section = new SectionViewBuilder { ViewName = item.Name + " Section" };
                section.Execute(context, document);
                ViewSection sectionView = section.CreateSectionView(document, item.Spool.get_BoundingBox(null));
                sectionView.Name = section.ViewName;
                viewIds.Add(sectionView.Id);
                var partList = new AssemblyScheduleCreator(assignTemplate);
                partList.Execute(context, document);
                ViewSchedule schedule = partList.CreateSchedule(document, item.SpoolId, ElementQueries.GetMemberElements(item.Spool).ToArray());
                schedule.Name = item.Name + " " + partList.ScheduleName;
                viewIds.Add(schedule.Id);
                foreach (ElementId id in viewIds)
                {
                    ((View)document.GetElement(id)).CropBoxActive = cropViews;
                }
            });
            return viewIds.ToArray();
        }

        /// <summary>Makes <paramref name="item"/>'s sheet with its views and its template; false with the reason when it can't.</summary>
        private bool GenerateSpoolSheet(TSpool item, out ViewSheet sheet, out string failureMessage)
        {
            sheet = null;
            if (!SpoolTitleBlock.Check(item.Spool.Document, item.TitleBlock, AddinContext.CreateLogger(GetType(), Text)))
            {
                failureMessage = item.Name + ": " + item.TitleBlock;
                return false;
            }
            ElementId[] viewIds;
            try
            {
                viewIds = CreateSpoolViews(item);
            }
            catch (Exception e)
            {
                failureMessage = item.Name + ": " + e.Message;
                return false;
            }
            if (!TryCreateSheet(item, viewIds, out sheet, out failureMessage))
            {
                return false;
            }
            ViewSheet made = sheet;
            ElementQueries.RunInTransaction(made.Document, "Sheet " + item.SheetNumber, () => SheetWriter.SetTitleBlock(made, item.TitleBlock));
            item.ViewSheet = sheet;
            item.TitleBlockOriginalValue = item.TitleBlock;
            return true;
        }
        #endregion

        #region Steps
        /// <summary>A load of the rows: the assemblies, each a spool, and the packages of the spools.</summary>
        private sealed class SheetLoadContext
        {
            internal SheetSpoolPanel<TSpool> Owner;
            internal AssemblyInstance[] Assemblies;
            internal ViewSheet[] Sheets;

            internal void Load(ParameterBuilder progress)
            {
                for (int i = 0; i < Assemblies.Length; i++)
                {
                    progress.SetProgress(i, Assemblies[i]?.Name);
                    var spool = new TSpool();
                    spool.LoadSpool(Assemblies[i], Sheets);
                    Owner.SpoolsData.Add(spool);
                }
                foreach (string name in Owner.SpoolsData.Select(s => s.PreFabPackageName).Where(n => !string.IsNullOrEmpty(n)).Distinct().OrderBy(n => n))
                {
                    Owner.PreFabPackagesData.Add(IPreFabPackage.FindPackages(AddinContext.ActiveDocument, false, true, name)[0]);
                }
            }
        }

        /// <summary>A generation: the sheets of the spools and packages given a template.</summary>
        private sealed class SpoolFilterContext
        {
            internal SheetSpoolPanel<TSpool> Owner;
            internal TSpool[] Spools;
            internal IPreFabPackage[] Packages;
            internal ElementId[] SpoolIds;
            internal HashSet<ViewSheet> AffectedItems;
            internal HashSet<string> Errors;

            internal void Generate(ParameterBuilder progress)
            {
                int step = 0;
                foreach (TSpool spool in Spools)
                {
                    progress.SetProgress(step++, spool.Name);
                    if (Owner.GenerateSpoolSheet(spool, out ViewSheet sheet, out string failure))
                    {
                        AffectedItems.Add(sheet);
                    }
                    else
                    {
                        Errors.Add(failure);
                    }
                }
                foreach (IPreFabPackage package in Packages)
                {
                    progress.SetProgress(step++, package.Name);
                    try
                    {
                        package.Refresh();
                        AffectedItems.Add(package.Sheet);
                    }
                    catch (Exception e)
                    {
                        Errors.Add(package.Name + ": " + e.Message);
                    }
                }
            }
        }

        /// <summary>The sheet request of one spool.</summary>
        private sealed class SheetRequest
        {
            internal TSpool Item;

            /// <summary>Brings the spool's views up to date with its assembly before they are placed.</summary>
            internal void AutoAlignViews() => Item.Spool.Document.Regenerate();
        }

        /// <summary>The template that the picker gave, and each spool's own.</summary>
        private sealed class SheetBuildContext
        {
            internal string Result2;

            internal string GetAssignment(TSpool item) => Result2;

            /// <summary>The spool's own template, or the picked one when it has none.</summary>
            internal string GetDefaultAssignment(TSpool item) => string.IsNullOrEmpty(item.Assignment) ? Result2 : item.Assignment;
        }

        /// <summary>The templates of the selected packages.</summary>
        private sealed class SpoolBuildContext
        {
            internal SheetSpoolPanel<TSpool> Owner;
            internal IPreFabPackage[] Spools;
            internal string Result2;
            internal Func<IPreFabPackage, string> NameSelector;

            internal string GetAssignment(IPreFabPackage package) => Result2;

            internal string GetDefaultAssignment(IPreFabPackage package) => string.IsNullOrEmpty(package.TitleBlock) ? Result2 : package.TitleBlock;

            internal void ApplyNames(ParameterBuilder progress)
            {
                for (int i = 0; i < Spools.Length; i++)
                {
                    progress.SetProgress(i, Spools[i].Name);
                    Spools[i].TitleBlock = NameSelector(Spools[i]);
                }
            }
        }

        /// <summary>The package that the selected spools make.</summary>
        private sealed class CreatePackageState
        {
            internal string Mark;

            internal void AssignMark(TSpool spool) => spool.PreFabPackageName = Mark;
        }

        /// <summary>The selected packages, whose elements are written their package again.</summary>
        private sealed class AssignPackagesState
        {
            internal SheetSpoolPanel<TSpool> Owner;
            internal IPreFabPackage[] Packages;

            internal void Run()
            {
                foreach (IPreFabPackage package in Packages)
                {
                    package.Update(null, false);
                }
            }
        }

        /// <summary>A rename of spools: each spool's assembly takes its new name.</summary>
        private sealed class PreviewSpoolsState
        {
            internal SheetSpoolPanel<TSpool> Owner;
            internal IRunContext Context;

            internal void OnRename(RenameItem item)
            {
                item.Spool.Spool.Name = item.NewName;
                SheetWriter.Rename(item.Spool.ViewSheet, item.NewName);
                item.Spool.OnExport(Context.Document, item);
            }
        }

        /// <summary>The spools of one name.</summary>
        private sealed class SpoolNameFilter
        {
            internal string Name;

            internal bool Matches(TSpool spool) => spool.SpoolName == Name;
        }

        /// <summary>The panel's selectors and small steps.</summary>
        private sealed class DelegateCache
        {
            internal static readonly DelegateCache Instance = new DelegateCache();

            internal string GetConfigurationName(INamedColor color) => color.Name;

            /// <summary>A spool of an edited package reads its package from the model again.</summary>
            internal void ApplySpoolChange(TSpool spool) => spool.PreFabPackageName = PreFabPackageProcessor.GetPackageName(spool.Spool);

            internal string GetPackageName(IPreFabPackage package) => package.Name;

            internal string SelectSortKey(string name) => name;

            internal AssemblyInstance GetAssemblyInstance(KeyValuePair<ElementId, GeneratorStepRunner.StepInfo> entry) => entry.Value.Assembly;

            internal bool IsSpoolSelected(TSpool spool) => spool.IsDefined;

            internal bool IsPackageSelected(IPreFabPackage package) => package.IsDefined;

            internal ElementId GetSpoolId(TSpool spool) => spool.SpoolId;

            internal bool HasWarning(TSpool spool) => spool.StatusInfo.Message != null;

            internal bool IsAlreadyProcessed(TSpool spool) => spool.ViewSheet != null;

            internal string GetName(TSpool spool) => spool.Name;

            internal bool LacksAssignment(TSpool spool) => string.IsNullOrEmpty(spool.Assignment);

            internal bool IsPackageAlreadyProcessed(IPreFabPackage package) => package.Sheet != null;

            internal bool PackageLacksAssignment(IPreFabPackage package) => string.IsNullOrEmpty(package.TitleBlock);

            internal AssemblyInstance GetAssembly(TSpool spool) => spool.Spool;

            /// <summary>An assembly that is already in a package can't make another.</summary>
            internal bool IsRejectedAssembly(AssemblyInstance assembly) => !string.IsNullOrEmpty(PreFabPackageProcessor.GetPackageName(assembly));

            /// <summary>A package takes its new name, on its elements and its sheet.</summary>
            internal void RenameItem(RenameItem item)
            {
                item.PreFabPackage.Name = item.NewName;
                item.PreFabPackage.Update(null, false);
                SheetWriter.Rename(item.PreFabPackage.Sheet, item.NewName);
            }
        }
        #endregion
    }
}
