using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using alleBex.Core.Revit.RunAlignment;

namespace alleBex
{
    /// <summary>
    /// The runs that a run alignment moves: each picked run as an item of its centre line and outer size, and the
    /// moves that bring the items to one elevation and space them apart across their common direction.
    /// </summary>
    internal static class NestedItemContainer
    {
        /// <summary>One straight run: its element, its centre line and its outer size (with insulation when asked).</summary>
        internal class Item
        {
            internal ElementId Id { get; set; }

            internal Line Line { get; set; }

            internal double Size { get; set; }

            /// <summary>The middle of the run's centre line.</summary>
            internal XYZ Point => (Line.GetEndPoint(0) + Line.GetEndPoint(1)) * 0.5;
        }

        /// <summary>The item of <paramref name="element"/>; null for an element that is not a straight run.</summary>
        internal static Item CreateItem(Element element, bool includeInsulation)
        {
            if (!(element is MEPCurve run) || !(run.Location is LocationCurve location) || !(location.Curve is Line line))
            {
                return null;
            }
            double insulation = includeInsulation ? run.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS)?.AsDouble() ?? 0 : 0;
            return new Item { Id = run.Id, Line = line, Size = run.Diameter + 2 * insulation };
        }

        /// <summary>
        /// The items of the reference <paramref name="reference"/> and of the other <paramref name="elements"/>; false
        /// when one of them is not a straight run or runs across the reference.
        /// </summary>
        internal static bool TryCollect(Element reference, IEnumerable<Element> elements, bool includeInsulation, out Item alignedItem, out List<Item> relatedItems)
        {
            Item aligned = alignedItem = CreateItem(reference, includeInsulation);
            relatedItems = elements.Where(e => e.Id != reference.Id).Select(e => CreateItem(e, includeInsulation)).ToList();
            return aligned != null && relatedItems.All(i => i != null && i.Line.Direction.IsParallelOrAntiParallel(aligned.Line.Direction));
        }

        /// <summary>Moves the item so that its centre, or its bottom, stands at the elevation of the horizontal <paramref name="line"/>.</summary>
        internal static Item AlignToLine(Item item, Line line, Document document, bool alignBottom, bool includeInsulation) =>
            MoveTo(item, line.Origin.Z, document, alignBottom, includeInsulation);

        /// <summary>Moves the item so that its centre, or its bottom, stands <paramref name="offset"/> above its level.</summary>
        internal static Item ApplyOffset(Item item, double offset, Document document, bool alignBottom, bool includeInsulation)
        {
            Level level = ElementQueries.GetLevel(document.GetElement(item.Id));
            return MoveTo(item, (level?.Elevation ?? 0) + offset, document, alignBottom, includeInsulation);
        }

        /// <summary>Moves each related item so that its centre, or its bottom, stands where the aligned item's does.</summary>
        internal static void AlignRelated(Item alignedItem, List<Item> relatedItems, AlignmentType alignmentType, Document document, bool includeInsulation)
        {
            bool alignBottom = alignmentType == AlignmentType.Bottom;
            relatedItems.ForEach(item => MoveTo(item, Elevation(alignedItem, alignBottom), document, alignBottom, includeInsulation));
        }

        /// <summary>
        /// Spaces the related items apart across the aligned item's direction, on each side of it in their order
        /// outwards, as the user's preferences say; the aligned item stays. KeyNotFoundException when the trade's
        /// spacing is asked for and the configuration has none for two sizes.
        /// </summary>
        internal static void RunAlignment(Item alignedItem, List<Item> relatedItems, Document document, RunAlignmentConfigurationDataBase configuration, bool includeInsulation)
        {
            AlignmentAndSpacingPreferences preferences = AlignmentAndSpacingPreferences.Load();
            XYZ across = XYZ.BasisZ.CrossProduct(alignedItem.Line.Direction).Normalize();
            double OffsetOf(Item item) => (item.Point - alignedItem.Point).DotProduct(across);
            foreach (int side in new[] { 1, -1 })
            {
                Item previous = alignedItem;
                double position = 0;
                foreach (Item item in relatedItems.Where(i => OffsetOf(i) * side > 0 || side > 0 && OffsetOf(i) == 0).OrderBy(i => OffsetOf(i) * side))
                {
                    position += side * Spacing(previous, item, preferences, configuration);
                    document.GetElement(item.Id).Location.Move(across * (position - OffsetOf(item)));
                    previous = item;
                }
            }
        }

        /// <summary>The centre-to-centre distance of two neighbouring runs.</summary>
        private static double Spacing(Item first, Item second, AlignmentAndSpacingPreferences preferences, RunAlignmentConfigurationDataBase configuration)
        {
            switch (preferences.SpacingType)
            {
                case SpacingType.CenterToCenter:
                    double trade = (configuration ?? throw new KeyNotFoundException()).GetTradeSizeSpacing(first.Size, second.Size);
                    return RoundUp(trade + preferences.CenterToCenterPadding, preferences.CenterToCenterRounding);
                case SpacingType.EdgeToEdge:
                    return RoundUp((first.Size + second.Size) / 2 + preferences.EdgeToEdgeSpacing, preferences.EdgeToEdgeRounding);
                default:
                    return preferences.CommonSpacing;
            }
        }

        private static double RoundUp(double value, double step) => step > 0 ? System.Math.Ceiling(value / step - 1e-9) * step : value;

        /// <summary>The elevation of the item's centre, or of its bottom.</summary>
        private static double Elevation(Item item, bool bottom) => item.Point.Z - (bottom ? item.Size / 2 : 0);

        private static Item MoveTo(Item item, double elevation, Document document, bool alignBottom, bool includeInsulation)
        {
            Element element = document.GetElement(item.Id);
            element.Location.Move(new XYZ(0, 0, elevation - Elevation(item, alignBottom)));
            return CreateItem(element, includeInsulation);
        }
    }
}
