/*
 * Sets up a DevExpress form for editing sleeve and box-out placement definitions against the
 * active Revit document. The constructor creates the two binding lists, lists the linked documents
 * as checkable items, fills the family combo from the shared SleevePlacer, builds two family
 * lookups and registers validation bindings for the sleeves and levels tabs. All of this reads
 * AddinContext.ActiveDocument, so that document must be set before the form is constructed.
 * OnFormLoad then builds the grid columns, wires the toolbar and tab events, and fills the grids.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using alleBex.Core.Revit.Framework;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
  internal partial class SleevePlacementGridBuilder : SelectionFilterFormBase, 
  IConfigurable<alleBex.Core.Revit.Sleeves.SleevesConfigurationData>, 
  IDocumentSource
  {
    /// <summary>
    /// Holds the sleeve rows; it is created once in the constructor and handed out by reference
    /// through SleeveDefinitions, so changes made by callers land in this same list.
    /// </summary>
    private readonly BindingList<SleevePlacementDefinition> sleeveDefinitions;

    /// <summary>
    /// Holds the box-out rows; it is reachable only through the private BoxOutDefinitions property.
    /// </summary>
    private readonly BindingList<BoxOutPlacementDefinition> boxOutDefinitions;
    
    /// <summary>
    /// Maps each string key to a string array; it is filled once in the constructor by
    /// SleevePlacer.Instance.GetFamilyLookup.
    /// </summary>
    private readonly Dictionary<string, string[]> sleeveFamilyMap;

    /// <summary>
    /// Comes from the same GetFamilyLookup call as the sleeve map, with a different boolean flag.
    /// </summary>
    private readonly Dictionary<string, string[]> boxOutFamilyMap;
    
    private Action onChanged;
    
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components;
    
    private ActionButton mainService;
    
    private DevExpress.XtraTab.XtraTabControl tabControl;
    
    private DevExpress.XtraTab.XtraTabPage sleevesTab;
    
    private DevExpress.XtraTab.XtraTabPage boxOutTab;
    
    private DevExpress.XtraGrid.GridControl sleeveGrid;
    
    private DevExpress.XtraEditors.GroupControl sleeveGroup;
    
    private DevExpress.XtraEditors.GroupControl boxOutGroup;
    
    private DevExpress.XtraEditors.ComboBoxEdit familyComboBox;
    
    private DevExpress.XtraEditors.LabelControl familyLabel;
    
    private DevExpress.XtraEditors.GroupControl levelsGroup;
    
    private DevExpress.XtraEditors.CheckedListBoxControl levelsList;
    
    private DevExpress.XtraEditors.CheckEdit allLevelsCheck;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoFamilyCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoTypeCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoLevelCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoOffsetCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoAlignCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repoTextEdit;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoStyleCombo;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repoBrowseButton;
    
    private DevExpress.XtraEditors.CheckEdit includeCheck;
    private DevExpress.XtraBars.StandaloneBarDockControl standaloneDock;
    private DevExpress.XtraBars.BarManager barManager;
    private DevExpress.XtraBars.Bar toolbar;
    private DevExpress.XtraBars.BarButtonItem settingsButton;
    private DevExpress.XtraBars.BarDockControl topDock;
    private DevExpress.XtraBars.BarDockControl bottomDock;
    private DevExpress.XtraBars.BarDockControl leftDock;
    private DevExpress.XtraBars.BarDockControl rightDock;
    
    private DevExpress.XtraTab.XtraTabPage levelsTab;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView sleeveBandedView;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveFamilyColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveTypeColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveLevelColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveOffsetColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveWidthColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveHeightColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveDepthColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveNoteColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn sleeveIdColumn;
    
    private DevExpress.XtraGrid.GridControl boxOutGrid;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridView boxOutBandedView;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutFamilyColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutTypeColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutLevelColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutOffsetColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutWidthColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutHeightColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutDepthColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutNoteColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutIdColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn boxOutRefColumn;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand sleeveBandFamily;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand sleeveBandPlacement;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand sleeveBandSize;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand sleeveBandOffset;
    
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoSelectCheck;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repoVisibleCheck;
    private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repoLookup;
    private DevExpress.XtraGrid.Views.Grid.GridView levelsView;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand levelsBandName;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand levelsBandElevation;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand levelsBandOffset;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand levelsBandStatus;
    private DevExpress.XtraGrid.Views.BandedGrid.GridBand levelsBandNotes;
    private DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn levelsColumn;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoLevelType;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoUnitCombo;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoScaleCombo;
    private DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit repoPickButton;
    
    private SleevePresenter sleevePresenter;
    
    /// <summary>
    /// Uses the same SleevePresenter type as the sleeve presenter, so both tabs share one presenter
    /// implementation.
    /// </summary>
    private SleevePresenter boxOutPresenter;

    public SleevePlacementGridBuilder()
    {
      // Both lists are created before InitializeComponent and every later step, so they are
      // already non-null when that code runs.
      sleeveDefinitions = new BindingList<SleevePlacementDefinition>();
      boxOutDefinitions = new BindingList<BoxOutPlacementDefinition>();

      InitializeComponent();
      // This runs after InitializeComponent, so it overrides any CheckOnClick value set in the
      // designer.
      this.levelsList.CheckOnClick = IntConstants.GetValue(22732) != 0;
      
      var checkedItems = this.levelsList.Items;
      // Both this call and GetFamilyNames read AddinContext.ActiveDocument.
      var linkedDocuments = ElementQueries.GetLinkedDocuments(AddinContext.ActiveDocument);
      
      // Keeps only entries whose Value is not null and adds just their keys, in the order the
      // collection yields them; for example, three linked entries with one null value give two
      // checkable names.
      var documentNames = linkedDocuments.Where((entry => entry.Value != null))
                                            .Select((entry => entry.Key)).ToArray();

      checkedItems.AddRange(documentNames);
      
      var familyNames = SleevePlacer.Instance.GetFamilyNames(AddinContext.ActiveDocument);
      
      // A null result takes the fallback branch, but an empty array still goes to ConfigureComboBox
      // and leaves the combo with no family entries.
      if (familyNames == null)
        this.familyComboBox.Properties.Buttons[IntConstants.GetValue(22736)].Visible =
            IntConstants.GetValue(22740) != 0;
      else
        this.ConfigureComboBox(this.familyComboBox.Properties,
          familyNames, 
          (DevExpress.XtraEditors.Controls.TextEditStyles)IntConstants.GetValue(22744));
      
      // The include check box starts from the shared placer's IncludeSetting each time a form is
      // built.
      this.includeCheck.Checked = SleevePlacer.Instance.IncludeSetting;
      
      // Both lookups come from the same call and differ only in the boolean flag, and each flag is
      // derived from its own constant.
      this.sleeveFamilyMap = SleevePlacer.Instance.GetFamilyLookup(IntConstants.GetValue(22748) != 0);
      
      this.boxOutFamilyMap = SleevePlacer.Instance.GetFamilyLookup(IntConstants.GetValue(22752) != 0);
      // Bind receives a lambda, so ValidateSleeves runs when the binding evaluates it rather than
      // now; the caption is concatenated once from the tab's current text, so renaming the tab
      // later does not change it.
      VisibilityBinding sleevesBinding = BindingExtensions.GetBinding(this).
                                                Bind(
          () => this.ValidateSleeves(),
          string.Concat(
          this.sleevesTab.Text,
          ResourceStrings.GetString(79832))
          );
      // The levels validation is registered in the same way, and the returned binding is not kept.
      BindingExtensions.GetBinding(this).
                                                Bind(
          () => this.ValidateLevels(),
          string.Concat(
          this.levelsTab.Text,
          ResourceStrings.GetString(79832))
          );
    }

    /// <summary>
    /// Returns the field itself rather than a copy, so callers edit the list the form holds.
    /// </summary>
    internal BindingList<SleevePlacementDefinition> SleeveDefinitions => this.sleeveDefinitions;

    private BindingList<BoxOutPlacementDefinition> BoxOutDefinitions => this.boxOutDefinitions;

    /// <summary>
    /// Returns the dictionary built in the constructor; callers share that same instance.
    /// </summary>
    internal Dictionary<string, string[]> SleeveFamilyLookup => this.sleeveFamilyMap;

    internal Dictionary<string, string[]> BoxOutFamilyLookup => this.boxOutFamilyMap;

    private void OnFormLoad(object sender, 
      EventArgs e)
    {
      // Columns for both grids are created before RefreshGrids at the end of this method, so the
      // data loads into views that are already configured.
      this.InitializeColumns();
      this.BuildBoxOutColumns();
      
      this.settingsButton.ImageOptions.Image = ImageLibrary.Image15436;
      // The settings handler is attached on load rather than in the constructor, after the
      // button's image is set.
      this.settingsButton.ItemClick += this.OnSettingsClick;
      EditorEventBinder.Register(this.barManager);
      // The tab-change handler is attached before the first RefreshGrids call, so any later tab
      // switch goes through OnTabChanged.
      this.tabControl.SelectedPageChanged += this.OnTabChanged;
      this.RefreshGrids();
    }
  }
}
