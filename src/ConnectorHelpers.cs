using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    internal abstract partial class ConnectorHelpers
    {
        #region CONSTANTS

        protected const double Tolerance = 0.001;

        protected const double ThirdFraction = 1.0 / 3.0;

        protected const double LargeDistance = 100000000;

        /// <summary>
        /// Half of LargeDistance.
        /// </summary>
        protected const double MediumDistance = 50000000;

        private const double MinimumClearance = 2;

        internal const double DefaultAngle = 45;

        #endregion

        #region Properties & Fields - Non-Public

        /// <summary>
        /// Stores the value of the private readonly backing field UIDocument
        /// </summary>
        private readonly UIDocument uiDocument;

        /// <summary>
        /// Stores the value of the private readonly backing field Document
        /// </summary>
        private readonly Document document;

        /// <summary>
        /// Stores the value of the private readonly backing field CommandName
        /// </summary>
        private readonly string commandName;

        /// <summary>
        /// Stores the value of the private readonly backing field View
        /// </summary>
        private readonly View view;

        /// <summary>
        /// Stores the value of the private backing field View3D
        /// </summary>
        private View3D view3D;

        /// <summary>
        /// Stores the value of the private backing field PipeGoAround
        /// </summary>
        private GoAroundMode pipeGoAround;

        /// <summary>
        /// Stores the value of the private backing field AllowedDistanceBetweenNeighboringParts
        /// </summary>
        private double allowedDistanceBetweenNeighboringParts;

        /// <summary>
        /// Stores the value of the private backing field AllowedDistanceBetweenTiers
        /// </summary>
        private double allowedDistanceBetweenTiers;

        /// <summary>
        /// Stores the value of the private backing field OtherReservedSpace
        /// </summary>
        private double otherReservedSpace;

        /// <summary>
        /// Stores the value of the private backing field ShouldCancel
        /// </summary>
        private bool shouldCancel;

        /// <summary>
        /// Stores the value of the private backing field MultiRunConfigurationData
        /// </summary>
        private RunSettings multiRunConfigurationData;

        /// <summary>
        /// Stores the value of the private backing field PickedPoint
        /// </summary>
        private XYZ pickedPoint;

        /// <summary>
        /// Stores the value of the private backing field ViewPlanar
        /// </summary>
        private Plane viewPlanar;

        /// <summary>
        /// Stores the value of the private backing field PartToActOn
        /// </summary>
        private ConnectedElement partToActOn;

        /// <summary>
        /// Stores the value of the private backing field DirectionLine
        /// </summary>
        private Line directionLine;

        /// <summary>
        /// Stores the value of the private backing field UseMiniHanger
        /// </summary>
        private bool useMiniHanger;

        /// <summary>
        /// Stores the value of the private backing field LocationValidatorObj
        /// </summary>
        private ConnectorFilters locationValidatorObj;

        private readonly string partsSelectionPrompt = "Select in sequence all required cable tray parts...";

        private readonly string pointSelectionPrompt = "Select a point where the parts should start off...";

        private List<List<ConnectedElement>> oneBranch;

        private readonly bool toContinueOnOffset;

        private readonly IEnumerable<BuiltInCategory> fittingCategories;

        private bool hasPendingRefresh;
        #endregion

        #region Properties & Fields - Protected

        /// <summary>
        /// Returning without routing is the default when fewer parts than this are selected.
        /// </summary>
        protected abstract int MinimumElementCount { get; }

        /// <summary>
        /// Reads the configured value on every access.
        /// </summary>
        protected virtual bool SkipOrientationCheck
        {
            get
            {
                return IntConstants.GetInt(23972) != 0;
            }
        }

        protected virtual string PartsSelectionPrompt
        {
            get
            {
                return partsSelectionPrompt;
            }
        }

        protected virtual string PointSelectionPrompt
        {
            get
            {
                return pointSelectionPrompt;
            }
        }

        /// <summary>
        /// Setting it replaces the whole list that sorting and trimming work on.
        /// </summary>
        protected internal List<List<ConnectedElement>> OneBranch
        {
            get => oneBranch;
            set => oneBranch = value;
        }

        protected virtual bool ToContinueOnOffset
        {
            get
            {
                return toContinueOnOffset;
            }
        }

        /// <summary>
        /// Holds the value computed in the constructor. Part selection calls GetFittingCategories
        /// instead, so the two can differ.
        /// </summary>
        protected IEnumerable<BuiltInCategory> FittingCategories
        {
            get
            {
                return fittingCategories;
            }
        }

        #endregion

        #region Methods - None Property

        protected abstract void RunRouting();

        protected abstract void ApplyRoute(ConnectedElement part, double firstOffset, double secondOffset);

        internal abstract (double angle, bool verticalAlignment, bool isAlongX, bool isAlongY) ComputeRouteClearance(
                            List<List<ConnectedElement>> RestOfBranches,
                            Line Direction,
                            double allDinstances,
                            PlacementOptions offsetInfo,
                            bool directionIsVertical);

        internal void Execute(bool ignoreUserSelectionCheck = false)
        {
            // Selection starts from an empty set, so elements selected earlier are not part of the
            // pick.
            ElementQueries.ClearSelection(UIDocument.Selection);

            var eltCanvas = CollectElementsToCheck();

            // A null selection counts as the configured fallback count rather than zero. When the
            // check is skipped, the selection is passed on unchanged, even if it is null.
            if (!ignoreUserSelectionCheck && (eltCanvas?.Count() ?? IntConstants.GetInt(23976)) < MinimumElementCount)
            {
                return;
            }

            ExecuteGenericCATLCommand(eltCanvas);
        }

        /// <summary>
        /// Keeps only elements with connectors, minus the categories from GetFittingCategories.
        /// Returns null when the selection does not succeed.
        /// </summary>
        private IEnumerable<Element> CollectElementsToCheck()
        {
            var selFilter = new ElementPredicateList(Array.Empty<Predicate<Element>>())
            {
                MatchAll = IntConstants.GetInt(23980) != 0
            };

            selFilter.Predicates.Add(DelegateCache.Shared.HasConnectors);

            IEnumerable<BuiltInCategory> categoriesToSkip = GetFittingCategories();
            // A null result leaves ExcludedCategories untouched, so no category is excluded.
            if (categoriesToSkip != null)
            {
                selFilter.ExcludedCategories = new List<BuiltInCategory>();
                selFilter.ExcludedCategories.AddRange(categoriesToSkip);
            }

            if (!ElementIteratorHelper.SelectElements(
                selFilter,
                UIDocument,
                IntConstants.GetInt(23984) != 0,
                PartsSelectionPrompt,
                out IEnumerable<Element> eltCanvas,
                null,
                IntConstants.GetInt(23988) != 0))
            {
                return null;
            }

            return eltCanvas;
        }

        /// <summary>
        /// Null means no categories are excluded. Overrides return the fitting categories to skip
        /// during part selection.
        /// </summary>
        protected virtual IEnumerable<BuiltInCategory> GetFittingCategories()
        {
            return null;
        }

        private XYZ PickPoint(IEnumerable<Element> elements, bool useCustomPrompt)
        {
            var context = new SelectionContext();
            context.owner = this;
            context.elements = elements;

            XYZ point = XYZ.Zero;

            // Highlights the elements in its own transaction, and regenerates there so the model
            // reflects those changes before the user picks.
            ElementQueries.RunInTransaction(Document, ResourceStrings.GetString(80177), () => { context.HighlightElements(); Document.Regenerate(); });

            View activeView = UIDocument.ActiveView;
            if (activeView != null)
            {
                // Selection.PickPoint needs a work plane on the active view. When none is set, one
                // is created through the view origin, normal to the view direction, in a transaction.
                if (activeView.SketchPlane == null)
                {
                    Plane plane = Plane.CreateByNormalAndOrigin(activeView.ViewDirection, activeView.Origin);
                    ElementQueries.RunInTransaction(Document, CommandName, () => activeView.SketchPlane = SketchPlane.Create(Document, plane));
                }

                try
                {
                    point = UIDocument.Selection.PickPoint(
                        (ObjectSnapTypes)IntConstants.GetInt(23992),
                        useCustomPrompt ? PointSelectionPrompt : ResourceStrings.GetString(80214));
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    point = null;
                }
            }

            // Runs whether the point was picked or the pick was cancelled. If there is no active
            // view, no pick happens and XYZ.Zero is returned.
            ElementQueries.ClearSelection(UIDocument.Selection);
            ElementQueries.RunInTransaction(Document, ResourceStrings.GetString(80321), context.ResetHighlight);

            return point;
        }

        /// <summary>
        /// Trimming must run before the sort, because the reference direction is read from a fixed
        /// position in OneBranch and that position holds a different branch once the list is
        /// reordered. OneBranch must be non-null and hold the indexed branch and element, or the
        /// indexer throws.
        /// </summary>
        private void SortBranches()
        {
            TrimBranch(
                OneBranch[IntConstants.GetInt(24004)][IntConstants.GetInt(24008)].Direction,
                OneBranch.Count - IntConstants.GetInt(24012));

            // OrderBy sorts ascending, so the branch with the smallest summed length comes first.
            // A new list replaces OneBranch rather than sorting it in place.
            OneBranch = OneBranch.OrderBy<List<ConnectedElement>, double>(DelegateCache.Shared.SumLengths).ToList();
        }

        /// <summary>
        /// Recursively drops every branch whose first element is neither parallel nor anti-parallel
        /// to the given direction, within the configured tolerance. It stops once the index leaves
        /// the list or falls below the configured lower bound. Recursion depth equals the number of
        /// steps taken.
        /// </summary>
        private void TrimBranch(XYZ direction, int index)
        {
            if (OneBranch.Count > index && index >= IntConstants.GetInt(24016))
            {
                if (!ElementQueries.IsParallelOrAntiParallel(
                    direction,
                    OneBranch[index][IntConstants.GetInt(24020)].Direction,
                    IntConstants.GetDouble(24024)))
                {
                    // RemoveAt only shifts the entries after this index, so entries at lower
                    // indices keep their positions for the next step.
                    OneBranch.RemoveAt(index);
                }

                TrimBranch(direction, index - IntConstants.GetInt(24032));
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ucommandData"> Revit command data</param>
        /// <param name="commandName"> The name of the command</param>
        protected ConnectorHelpers(ExternalCommandData ucommandData, string commandName)
            : base()
        {

            AllowedDistanceBetweenNeighboringParts = IntConstants.GetDouble(25020);

            AllowedDistanceBetweenTiers = IntConstants.GetDouble(25028);

            toContinueOnOffset = IntConstants.GetInt(25036) != 0;

            // Document and view are taken from the UI document that is active when the command
            // starts. They stay fixed even if the user switches views.
            uiDocument = ucommandData.Application.ActiveUIDocument;
            document = UIDocument.Document;
            view = Document.ActiveView;
            this.commandName = commandName;

            // Computed once per command, so later overrides of GetFittingCategories do not change
            // this value.
            fittingCategories = ComputeMultiCATLFittingCategories();
        }

        #endregion

        #region Fields

        protected UIDocument UIDocument { get { return uiDocument; } }

        protected Document Document { get { return document; } }

        protected string CommandName { get { return commandName; } }

        protected View View { get { return view; } }

        protected View3D View3D { get => view3D; set => view3D = value; }

        protected GoAroundMode PipeGoAround { get => pipeGoAround; set => pipeGoAround = value; }

        private double AllowedDistanceBetweenNeighboringParts
        {
            get => allowedDistanceBetweenNeighboringParts;
            set => allowedDistanceBetweenNeighboringParts = value;
        }

        private double AllowedDistanceBetweenTiers
        {
            get => allowedDistanceBetweenTiers;
            set => allowedDistanceBetweenTiers = value;
        }

        protected double OtherReservedSpace
        {
            get => otherReservedSpace;
            set => otherReservedSpace = value;
        }

        internal bool ShouldCancel
        {
            get => shouldCancel;
            set => shouldCancel = value;
        }

        protected internal RunSettings MultiRunConfigurationData
        {
            get => multiRunConfigurationData;
            set => multiRunConfigurationData = value;
        }

        private XYZ PickedPoint
        {
            get => pickedPoint;
            set => pickedPoint = value;
        }

        protected Plane ViewPlanar
        {
            get => viewPlanar;
            set => viewPlanar = value;
        }

        protected ConnectedElement PartToActOn
        {
            get => partToActOn;
            set => partToActOn = value;
        }

        protected Line DirectionLine
        {
            get => directionLine;
            set => directionLine = value;
        }

        protected bool UseMiniHanger
        {
            get => useMiniHanger;
            set => useMiniHanger = value;
        }

        protected internal ConnectorFilters LocationValidatorObj
        {
            get => locationValidatorObj;
            set => locationValidatorObj = value;
        }
        #endregion

    }
}
