/*
 * Declares static lookup tables and constants for the internal static partial class
 * ElementQueries. They cover display labels for assembly view orientations, part cut types and
 * fabrication comparison results, sets of building categories to include and of tag categories to
 * exclude, a pair of connector types, numeric constants and an empty nested dictionary of GUIDs.
 * Static field initializers run once, before the type is first used, so every member of the
 * partial class reads the same instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;

#region tools
namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>
        /// Wrapping the inner Dictionary in a ReadOnlyDictionary means no code can add, remove or
        /// replace entries through this field, since the inner dictionary is held by no other
        /// reference. Fourteen orientations have labels. Reading an orientation outside them with
        /// the indexer throws KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        private static readonly IReadOnlyDictionary<AssemblyDetailViewOrientation, string> OrientationLabels =
            new ReadOnlyDictionary<AssemblyDetailViewOrientation, string>(new Dictionary<AssemblyDetailViewOrientation, string>
            {
                { AssemblyDetailViewOrientation.ElevationTop, "Top Elevation" },
                { AssemblyDetailViewOrientation.ElevationBottom, "Bottom Elevation" },
                { AssemblyDetailViewOrientation.ElevationLeft, "Left Elevation" },
                { AssemblyDetailViewOrientation.ElevationRight, "Right Elevation" },
                { AssemblyDetailViewOrientation.ElevationFront, "Front Elevation" },
                { AssemblyDetailViewOrientation.ElevationBack, "Back Elevation" },
                { AssemblyDetailViewOrientation.DetailSectionA, "Detail Section A" },
                { AssemblyDetailViewOrientation.DetailSectionB, "Detail Section B" },
                { AssemblyDetailViewOrientation.DetailSectionC, "Detail Section C" },
                { AssemblyDetailViewOrientation.HorizontalDetail, "Horizontal Detail" },
                { AssemblyDetailViewOrientation.IsoTopLeft, "Iso Top/Left View" },
                { AssemblyDetailViewOrientation.IsoTopRight, "Iso Top/Right View" },
                { AssemblyDetailViewOrientation.IsoBottomLeft, "Iso Bottom/Left View" },
                { AssemblyDetailViewOrientation.IsoBottomRight, "Iso Bottom/Right View" }
            });

        /// <summary>
        /// Holds only End and Curve, so Contains returns false for any other ConnectorType. The
        /// enum is fully qualified inside the initializer because, within this class, the simple
        /// name ConnectorType in an expression binds to this field rather than to the enum type.
        /// The type argument in the declaration still resolves to the enum, because type lookup
        /// ignores fields.
        /// </summary>
        private static readonly HashSet<ConnectorType> ConnectorTypes = new HashSet<ConnectorType>
        {
            Autodesk.Revit.DB.ConnectorType.End,
            Autodesk.Revit.DB.ConnectorType.Curve
        };

        /// <summary>
        /// A const char, so its value is compiled directly into each place that reads it.
        /// </summary>
        private const char BacktickCharacter = '`';

        /// <summary>
        /// Built-in categories of model elements: MEP equipment, curves, fittings and accessories,
        /// electrical items, fabrication parts, rebar, walls, rooms, floors and ceilings. As a
        /// HashSet, membership checks take constant time. None of these categories also appears in
        /// ExcludedCategories, so a category cannot be in both sets.
        /// </summary>
        private static readonly HashSet<BuiltInCategory> IncludedCategories = new HashSet<BuiltInCategory>
        {
            BuiltInCategory.OST_MechanicalEquipment,
            BuiltInCategory.OST_MechanicalEquipmentSet,
            BuiltInCategory.OST_DuctTerminal,
            BuiltInCategory.OST_DuctFitting,
            BuiltInCategory.OST_DuctAccessory,
            BuiltInCategory.OST_DuctCurves,
            BuiltInCategory.OST_PipeAccessory,
            BuiltInCategory.OST_PipeCurves,
            BuiltInCategory.OST_PipeFitting,
            BuiltInCategory.OST_FlexDuctCurves,
            BuiltInCategory.OST_FlexPipeCurves,
            BuiltInCategory.OST_CableTrayFitting,
            BuiltInCategory.OST_CableTray,
            BuiltInCategory.OST_Conduit,
            BuiltInCategory.OST_ConduitFitting,
            BuiltInCategory.OST_ElectricalCircuit,
            BuiltInCategory.OST_ElectricalEquipment,
            BuiltInCategory.OST_ElectricalFixtures,
            BuiltInCategory.OST_ElectricalCircuit,
            BuiltInCategory.OST_Rebar,
            BuiltInCategory.OST_PipeSegments,
            BuiltInCategory.OST_PipeCurveInsulation,
            BuiltInCategory.OST_PipingSystem,
            BuiltInCategory.OST_PipeInsulations,
            BuiltInCategory.OST_Wire,
            BuiltInCategory.OST_Walls,
            BuiltInCategory.OST_Rooms,
            BuiltInCategory.OST_Floors,
            BuiltInCategory.OST_Ceilings,
            BuiltInCategory.OST_FabricationDuctwork,
            BuiltInCategory.OST_FabricationHangers,
            BuiltInCategory.OST_FabricationPipework
        };

        /// <summary>
        /// Absolute threshold of 0.00001. For example, 2.000004 and 2.0 differ by 0.000004, which
        /// is below it, while 2.00002 and 2.0 differ by 0.00002, which is above it.
        /// </summary>
        private const double Tolerance = 1e-05;

        /// <summary>
        /// Annotation tag categories for pipes, wires, ducts, conduit, cable tray, MEP spaces,
        /// equipment, fixtures, structural members and fabrication parts, plus the generic OST_Tags
        /// and OST_MultiCategoryTags.
        /// </summary>
        private static readonly HashSet<BuiltInCategory> ExcludedCategories = new HashSet<BuiltInCategory>
        {
            BuiltInCategory.OST_PipeTags,
            BuiltInCategory.OST_WireTags,
            BuiltInCategory.OST_FabricationCuvingTags,
            BuiltInCategory.OST_MultiCategoryTags,
            BuiltInCategory.OST_FabricationUnitLengthTags,
            BuiltInCategory.OST_FabricationHangerTags,
            BuiltInCategory.OST_FabricationSlopeDownTags,
            BuiltInCategory.OST_FabricationSlopeUpTags,
            BuiltInCategory.OST_FabricationServiceTags,
            BuiltInCategory.OST_FabricationInsulationTags,
            BuiltInCategory.OST_DuctTags,
            BuiltInCategory.OST_DuctAccessoryTags,
            BuiltInCategory.OST_FabricationLengthTags,
            BuiltInCategory.OST_MEPSpaceTags,
            BuiltInCategory.OST_MechanicalEquipmentTags,
            BuiltInCategory.OST_ElectricalCircuitTags,
            BuiltInCategory.OST_ElectricalEquipmentTags,
            BuiltInCategory.OST_ElectricalFixtureTags,
            BuiltInCategory.OST_StructuralFramingTags,
            BuiltInCategory.OST_StructuralColumnTags,
            BuiltInCategory.OST_StructuralFoundationTags,
            BuiltInCategory.OST_StructConnectionTags,
            BuiltInCategory.OST_Tags,
            BuiltInCategory.OST_ConduitTags,
            BuiltInCategory.OST_CableTrayTags,
            BuiltInCategory.OST_PipeFittingTags,
            BuiltInCategory.OST_PipeAccessoryTags,
            BuiltInCategory.OST_MechanicalEquipmentSetTags,
            BuiltInCategory.OST_FabricationPipeworkTags,
            BuiltInCategory.OST_FabricationHangerTags,
            BuiltInCategory.OST_FabricationDuctworkTags,
            BuiltInCategory.OST_FabricationDuctInLineAccessoriesTags
        };

        /// <summary>
        /// Maps each of five PartCutType values to a user-facing message. Unlike OrientationLabels,
        /// this is a plain Dictionary, so any code in the class can add or overwrite entries at run
        /// time. Indexing with a value that has no entry throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType, string> PartCutTypeLabels =
            new Dictionary<Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType, string>
            {
                {
                    Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType.ItemIncomplete,
                    "Lenght Exceeds Stock Lenght"
                },
                {
                    Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType.ItemOffCut,
                    "Item Off Cut. To Be Used.."
                },
                {
                    Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType.OverallLengthZero,
                    "Overall Length Zero.."
                },
                {
                    Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType.StockLengthUnavailable,
                    "Stock Lenght Not Available To Be Used.."
                },
                {
                    Talnelia.Autodesk.Revit.PublicDefinitions.PartCutType.Undefined, "Undefined.."
                }
            };

        /// <summary>
        /// The only public member shown. Because the class is internal, it is reachable only within
        /// its assembly. As a const, the value 3 is inlined into each caller when that caller is
        /// compiled.
        /// </summary>
        public const int Precision = 3;

        /// <summary>
        /// Gives a label to seven FabricationPartCompareType values, with NoMatch labelled as not
        /// compared. The enum is written with its full namespace even though a using directive for
        /// Autodesk.Revit.DB.Fabrication is present. The dictionary is mutable, and the indexer
        /// throws for a value it has no entry for.
        /// </summary>
        private static readonly Dictionary<Autodesk.Revit.DB.Fabrication.FabricationPartCompareType, string>
            FabricationCompareLabels = new Dictionary<Autodesk.Revit.DB.Fabrication.FabricationPartCompareType, string>
            {
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameCategoryDifferentSize,
                    "Different Size"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameCategorySameSize,
                    "Category, Size Identical"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameCategorySizeShift,
                    "Size Shifted"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameStockNumberDifferentSize,
                    "Stock Number Different. Size Different"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameStockNumberSameSize,
                    "Stock Number, Size Identical"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.SameStockNumberSizeShift,
                    "Size Shifted. Stock Number Identical"
                },
                {
                    Autodesk.Revit.DB.Fabrication.FabricationPartCompareType.NoMatch,
                    "Not Compared.. No Match."
                }
            };

        /// <summary>
        /// Starts empty. It is keyed first by one string and then by a second string that leads to
        /// a Guid. No comparer is passed, so both levels use ordinal, case-sensitive string
        /// equality, and "Width" and "width" are separate keys. Readonly fixes only the outer
        /// reference; the contents of both levels can still change.
        /// </summary>
        private static readonly Dictionary<string, Dictionary<string, Guid>> ParameterGuids =
            new Dictionary<string, Dictionary<string, Guid>>();
    }
}
#endregion
