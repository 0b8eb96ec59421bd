using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;

using alleBex.Core.Revit.Settings;
using alleBex.Core.Revit.UI;

using ParameterScope = Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope;

namespace alleBex
{
    /// <summary>
    /// Represents a spool assembly together with its sheet details.
    /// </summary>
    internal abstract partial class SpoolSheetBase : IStatusInfoProvider, IElementCache<AssemblyInstance>, IStatusHolder, INamedItem
    {
        #region Fields
        private string spoolSheetCondition;
        private string spoolName;
        private string preFabPackageName;
        private string level;
        private ViewSheet viewSheet;
        private string titleBlock;
        private string titleBlockOriginalValue;
        private ElementId spoolId;
        private AssemblyInstance spool;
        private readonly ChangeTracker statusInfo;
        private ParameterStore parameterCache;
        private string spoolStatus;
        /// <summary>
        /// Static, so one status parameter name is shared by every spool sheet in the process, and
        /// setting it affects all instances.
        /// </summary>
        private static string statusParameterName;
        #endregion

        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="SpoolSheetBase"/> class.
        /// </summary>
        protected SpoolSheetBase()
        {
            // The flag comes from a shared constant table and is fixed for the lifetime of each
            // instance, because the tracker is created once and held in a readonly field.
            statusInfo = new ChangeTracker(
                IntConstants.Get(9332) != 0
                , () => null
            );
        }
        #endregion

        #region Abstract
        /// <summary>
        /// Loads the member elements of the spool.
        /// </summary>
        /// <param name="assembly">The Revit spool.</param>
        /// <param name="elements">The member elements of the spool.</param>
        public abstract void LoadSpoolElements(AssemblyInstance assembly, Element[] elements);

        /// <summary>
        /// Configures the grid view for the document.
        /// </summary>
        /// <param name="view">The grid view.</param>
        /// <param name="document">The Revit document.</param>
        public abstract void ConfigureGrid(GridView view, Document document);

        /// <summary>
        /// Builds the menu of the bar.
        /// </summary>
        /// <param name="bar">The bar that receives the menu.</param>
        /// <param name="view">The grid view.</param>
        /// <param name="document">The Revit document.</param>
        /// <param name="getSpools">Returns the spools the menu works on.</param>
        public abstract void BuildMenu(Bar bar, GridView view, Document document, Func<SpoolSheetBase[]> getSpools);

        /// <summary>
        /// Tries to get the included and excluded names for the source.
        /// </summary>
        /// <param name="source">The item source.</param>
        /// <param name="includedNames">The included names.</param>
        /// <param name="excludedNames">The excluded names.</param>
        /// <returns><see langword="true"/> if filters were found; otherwise, <see langword="false"/>.</returns>
        public abstract bool TryGetFilters(IConditionColorSource source, out HashSet<string> includedNames, out HashSet<string> excludedNames);

        /// <summary>
        /// Gets the parameter names.
        /// </summary>
        /// <returns>The parameter names.</returns>
        public abstract string[] GetParameterNames();
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the spool sheet condition.
        /// </summary>
        public string SpoolSheetCondition
        {
            get { return spoolSheetCondition; }
            set { spoolSheetCondition = value; }
        }

        /// <summary>
        /// Gets or sets the name of the spool.
        /// </summary>
        public string SpoolName
        {
            get { return spoolName; }
            set { spoolName = value; }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name
        {
            get { return SpoolName; }
        }

        /// <summary>
        /// Gets or sets the name of the prefabricated package.
        /// </summary>
        public string PreFabPackageName
        {
            get { return preFabPackageName; }
            set { preFabPackageName = value; }
        }

        /// <summary>
        /// Gets the family name.
        /// </summary>
        public string FamilyName
        {
            get { return SheetWriter.Resolve(SpoolName); }
        }

        /// <summary>
        /// Gets the level of the sheet.
        /// </summary>
        public string Level
        {
            get { return level; }
            // Private setter: outside code cannot assign the level; it is filled while the spool
            // is loaded.
            private set { level = value; }
        }

        /// <summary>
        /// Gets or sets the Revit sheet.
        /// </summary>
        public ViewSheet ViewSheet
        {
            get { return viewSheet; }
            set { viewSheet = value; }
        }

        /// <summary>
        /// Gets or sets the titleblock name for the sheet.
        /// </summary>
        public string TitleBlock
        {
            get { return titleBlock; }
            set { titleBlock = value; }
        }

        /// <summary>
        /// Gets or sets the original titleblock name for the sheet.
        /// </summary>
        public string TitleBlockOriginalValue
        {
            get { return titleBlockOriginalValue; }
            set { titleBlockOriginalValue = value; }
        }

        /// <summary>
        /// Gets the name of the spool's sheet.
        /// </summary>
        public string SheetName => Name;

        /// <summary>
        /// Gets the number of the spool's sheet, by which the sheet is found.
        /// </summary>
        public string SheetNumber => FamilyName;

        /// <summary>
        /// Gets or sets the title sheet template assigned to the spool: its titleblock.
        /// </summary>
        public string Assignment
        {
            get { return TitleBlock; }
            set { TitleBlock = value; }
        }

        /// <summary>
        /// Gets or sets the text that tells of the spool's assignment.
        /// </summary>
        public string DisplayText { get; set; }

        /// <summary>
        /// Gets a value indicating whether the spool is defined.
        /// </summary>
        public bool IsDefined
        {
            get { return !string.Equals(TitleBlock, TitleBlockOriginalValue); }
        }

        /// <summary>
        /// Gets the Revit identifier of the spool.
        /// </summary>
        public ElementId SpoolId
        {
            get { return spoolId; }
            private set { spoolId = value; }
        }

        /// <summary>
        /// Gets the Revit spool.
        /// </summary>
        internal AssemblyInstance Spool
        {
            get { return spool; }
            private set { spool = value; }
        }

        /// <summary>
        /// Gets the spool status information.
        /// </summary>
        public ChangeTracker StatusInfo
        {
            get { return statusInfo; }
        }

        /// <summary>
        /// Gets the Revit element of the spool.
        /// </summary>
        AssemblyInstance IElementCache<AssemblyInstance>.Element
        {
            get { return Spool; }
        }
        
        /// <summary>
        /// Gets the parameter cache.
        /// </summary>
        public ParameterStore ParameterCache
        {
            get { return parameterCache; }
            private set { parameterCache = value; }
        }

        #region Status
        /// <summary>
        /// Gets or sets the status of the spool.
        /// </summary>
        public string SpoolStatus
        {
            get { return spoolStatus; }
            set { spoolStatus = value; }
        }

        /// <summary>
        /// Gets or sets the status of the item.
        /// </summary>
        string IStatusHolder.Status
        {
            // Explicit interface member, kept apart from SpoolStatus. LoadSpool seeds it at load
            // through the same SpoolStatus setter used here.
            get { return SpoolStatus; }
            set { SpoolStatus = value; }
        }

        /// <summary>
        /// Gets or sets the name of the parameter that represents the status of the spool.
        /// </summary>
        internal static string StatusParameterName
        {
            get { return statusParameterName; }
            set { statusParameterName = value; }
        }
        #endregion 
        #endregion

        #region Methods
        /// <summary>
        /// Loads the spool and its sheet details.
        /// </summary>
        /// <param name="assembly">The Revit spool.</param>
        /// <param name="sheets">An array of Revit sheets.</param>
        internal void LoadSpool(AssemblyInstance assembly, ViewSheet[] sheets)
        {
            Spool = assembly;
            SpoolId = assembly.Id;

            // The members are materialized once, so the parameter store and LoadSpoolElements work
            // on the same element set rather than querying twice.
            Element[] elements = ElementQueries.GetMemberElements(assembly).ToArray();

            // The parameter cache is rebuilt from this assembly and its members on every load.
            ParameterCache = new SpoolParameterStore(assembly, elements, IntConstants.Get(9308) != 0);
            SpoolName = assembly?.Name;
            PreFabPackageName = PreFabPackageProcessor.GetPackageName(assembly);
            // FirstOrDefault gives null when no sheet matches, and a null sheets array throws. The
            // match reads FamilyName from this instance, so it runs after the values above are
            // stored.
            ViewSheet = sheets.FirstOrDefault(IsMatchingSheet);

            ViewSheet sheet = ViewSheet;
            // Stays null unless both a sheet and a title block instance on it are found.
            string titleBlockName = null;
            if (sheet != null)
            {
                FamilyInstance titleBlockInstance = ElementQueries.GetTitleBlock(sheet);
                if (titleBlockInstance != null)
                {
                    titleBlockName = ElementQueries.GetName(titleBlockInstance);
                }
            }
            // A missing sheet or title block yields an empty string instead of null.
            TitleBlock = titleBlockName ?? "";

            // The status comes from a parameter on the assembly, with null as the default when the
            // value cannot be read.
            SpoolStatus = ElementQueries.GetParameterValue<string>(assembly, StatusParameterName, null, (ParameterScope)IntConstants.Get(9312));
            TitleBlockOriginalValue = TitleBlock;
            // The condition is always one of two resource strings, chosen by a check on the same
            // value that the previous line stores.
            SpoolSheetCondition = TitleBlock.Any()
                ? ResourceStrings.GetString(21863)
                : ResourceStrings.GetString(34590);

            Autodesk.Revit.DB.Level spoolLevel = SheetWriter.GetLevel(assembly);
            // An assembly without a level gets an empty text instead of a null level name.
            Level = spoolLevel == null ? string.Empty : spoolLevel.Name;

            // The abstract hook runs last, so overrides can rely on the id, parameter cache,
            // sheet, title block and status already being set.
            LoadSpoolElements(assembly, elements);
        }

        /// <summary>
        /// Binds the active project parameters to the grid view.
        /// </summary>
        /// <param name="view">The grid view.</param>
        /// <param name="parameters">The project parameters.</param>
        private protected void BindParameterColumns(GridView view, ProjectParameterData[] parameters)
        {
            // Without a cached element no columns are bound and the view is left unchanged.
            if (Spool == null)
            {
                return;
            }

            EditorEventBinder.Bind(
                view
                , (parameters ?? Array.Empty<ProjectParameterData>())
                    .Where(parameter => parameter.Visible)
                    .Select(parameter => parameter.Name)
                    .Select(parameterName => ElementQueries.FindParameterElement(AddinContext.ActiveDocument, parameterName))
                , null
                , (first, second) => string.Equals(first, second, StringComparison.OrdinalIgnoreCase)
            );
        }

        /// <summary>
        /// Adds the parameter name to the included or the excluded names.
        /// </summary>
        /// <param name="parameterName">The parameter name.</param>
        /// <param name="value">The parameter value.</param>
        /// <param name="includedNames">The included names.</param>
        /// <param name="excludedNames">The excluded names.</param>
        /// <returns>The result for the parameter.</returns>
        protected bool ShouldIncludeParameter(string parameterName, object value, HashSet<string> includedNames, HashSet<string> excludedNames)
        {
            // A matching parameter adds its plain name to includedNames. Otherwise a formatted
            // entry built from that name goes to excludedNames, so an excluded name is not stored
            // in its raw form.
            if (ElementQueries.MatchesParameter(Spool, parameterName, value, IntConstants.Get(9316) != 0, (ParameterScope)IntConstants.Get(9320)))
            {
                includedNames.Add(parameterName);
                return IntConstants.Get(9324) != 0;
            }

            excludedNames.Add(string.Concat(ResourceStrings.GetString(34605), parameterName));
            return IntConstants.Get(9328) != 0;
        }

        /// <summary>
        /// Called when the spool is exported.
        /// </summary>
        /// <param name="document">The Revit document.</param>
        /// <param name="item">The exported item.</param>
        public virtual void OnExport(Document document, RenameItem item)
        {
        }

        /// <summary>
        /// The predicate for the sheet lookup in LoadSpool; it compares a value read from the sheet
        /// with this spool's FamilyName.
        /// </summary>
        private bool IsMatchingSheet(ViewSheet sheet)
        {
            return string.Equals(sheet.SheetNumber, FamilyName);
        }
        #endregion

        /// <summary>
        /// The status values of a spool.
        /// </summary>
        internal struct StatusValues
        {
            /// <summary>
            /// These literals are compared as exact, case-sensitive strings wherever they are used.
            /// </summary>
            public const string Defined = "Defined";
            public const string Spooled = "Spooled";
        }
    }
}
