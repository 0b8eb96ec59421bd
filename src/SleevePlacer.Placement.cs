using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.Sleeves;

namespace alleBex
{
    internal abstract partial class SleevePlacer
    {
        /// <summary>The name of the parameter of a sleeve's length through its host, which marks a sleeve family's instances.</summary>
        internal const string LengthParameter = "Length";

        /// <summary>The sleeve module that the add-in started.</summary>
        internal static SleevePlacer Instance { get; private set; }

        /// <summary>The linked models of a document that hosts were found in, with their documents.</summary>
        internal Dictionary<Document, (RevitLinkInstance, Document)[]> LinkedDocuments { get; private set; } = new Dictionary<Document, (RevitLinkInstance, Document)[]>();

        /// <summary>Whether the rule editor starts with its include option set.</summary>
        internal bool IncludeSetting => false;

        public bool OnStartup(UIControlledApplication application)
        {
            Instance = this;
            return true;
        }

        public void OnShutdown(UIControlledApplication application) => Instance = null;

        /// <summary>Forgets the linked models of the last run.</summary>
        internal void Reset() => LinkedDocuments = new Dictionary<Document, (RevitLinkInstance, Document)[]>();

        /// <summary>The families of the active document, each with the names of its types.</summary>
        internal Dictionary<string, string[]> GetFamilyLookup(bool boxOuts)
        {
            Document document = AddinContext.ActiveDocument;
            return ElementQueries.GetFamilies(document).ToDictionary(f => f.Name, f => f.GetFamilySymbolIds().Select(id => document.GetElement(id).Name).OrderBy(n => n).ToArray());
        }

        internal string[] GetFamilyNames(Document document) => ElementQueries.GetFamilies(document).Select(f => f.Name).ToArray();

        /// <summary>Whether <paramref name="element"/> is a placed sleeve: a hosted family instance with a sleeve's length.</summary>
        internal static bool IsSupportedSleeveFamilyInstance(Element element) =>
            element is FamilyInstance instance && instance.Host != null && instance.LookupParameter(LengthParameter) != null;

        /// <summary>Whether <paramref name="element"/> is a run that a sleeve can be placed on.</summary>
        private static bool HandleSelectedSleevePart(Element element) => element is MEPCurve;

        private static bool IsAnyElement(Element element) => true;

        /// <summary>Whether <paramref name="element"/> passes <paramref name="previous"/> and the run filter of <paramref name="definition"/> (none passes all).</summary>
        private static bool EvaluatePlacementFilter(SleevePlacementDefinition definition, Func<Element, bool> previous, Element element) =>
            previous(element) && (definition.RunSelectionFilter == null || definition.RunSelectionFilter.Match(element.Document).Contains(element.Id));

        /// <summary>Whether <paramref name="element"/> is a host that sleeves go through: a wall or a floor.</summary>
        private static bool MatchesSleeveType(Element element) => element is Wall || element is Floor || element is FaceWall || element is WallFoundation;

        private static bool AcceptPickedPoint(Reference reference, XYZ point) => true;

        /// <summary>Whether some hosts are picked already, so that the user may end the picking.</summary>
        private static bool CanContinue(List<Element> elements) => elements.Any();

        private static Element ResolveLink(Document document, bool allowLinks, Reference reference) => document.GetElement(reference);

        private static Element ResolveLinkedElement(Element element) => element;

        private static bool IsSelectable(SleevesConfigurationData configuration, Element element) => element != null && new WallThickness(element).IsValid;

        private static void StoreElements(List<Element> elements, Element[] picked) => elements.AddRange(picked.Where(e => !elements.Contains(e)));

        /// <summary>The hosts that the rules' host filters match.</summary>
        private static IEnumerable<Element> GetSleevesFromDefinition(Document document, SleevesConfigurationData configuration) =>
            configuration.SleevesPlacementDefinition.Where(d => d.HostSelectionFilter != null).SelectMany(d => d.HostSelectionFilter.Match(document)).Distinct().Select(document.GetElement);

        /// <summary>Whether the rule is fit to place: its settings are complete.</summary>
        private static bool IsPlacementValid(SleevePlacementDefinition definition) => definition.StatusInfo.Message == null;

        /// <summary>Whether the box-out rule is fit to place: its settings are complete.</summary>
        private static bool IsBoxOutValid(BoxOutPlacementDefinition definition) => definition.StatusInfo.Message == null;

        /// <summary>
        /// Turns each run into the placement items, through each host, of the first rule whose run filter the run passes
        /// and whose host filter matches the host (none matches all); a run and host that no rule takes get none.
        /// </summary>
        private void ConfigureSleeve(ParameterBuilder progress, Element[] runs, Element[] hosts, SleevesConfigurationData configuration, List<SleevePlacementItem> placements)
        {
            for (int i = 0; i < runs.Length; i++)
            {
                progress.SetProgress(i, runs[i].Name);
                foreach (Element host in hosts)
                {
                    SleevePlacementDefinition rule = FindRule(configuration, runs[i], host);
                    if (rule != null)
                    {
                        placements.AddRange(GetSleeveTypes(rule, runs[i], new[] { new WallThickness(host) }));
                    }
                }
            }
        }

        /// <summary>The first rule whose run filter <paramref name="run"/> passes and whose host filter matches <paramref name="host"/>; null when none does.</summary>
        internal static SleevePlacementDefinition FindRule(SleevesConfigurationData configuration, Element run, Element host) =>
            configuration.SleevesPlacementDefinition.FirstOrDefault(d => EvaluatePlacementFilter(d, IsAnyElement, run) && (d.HostSelectionFilter == null || d.HostSelectionFilter.Match(host.Document).Contains(host.Id)));

        /// <summary>
        /// Where <paramref name="run"/> goes through each of <paramref name="walls"/>: the middle of its way between the
        /// host's faces, inside the host; named by the rule's box-out rule, or by the host's id without a rule.
        /// </summary>
        internal static IEnumerable<SleevePlacementItem> GetSleeveTypes(SleevePlacementDefinition rule, Element run, WallThickness[] walls)
        {
            if (!(run.Location is LocationCurve location) || !(location.Curve is Line line))
            {
                yield break;
            }
            foreach (WallThickness wall in walls.Where(w => w.IsValid))
            {
                BoundingBoxXYZ box = wall.Element.get_BoundingBox(null);
                List<XYZ> hits = wall.Faces
                    .Select(face => face.Intersect(line, out IntersectionResultArray results) == SetComparisonResult.Overlap ? results.Cast<IntersectionResult>().First().XYZPoint : null)
                    .Where(p => p != null && Inside(box, p))
                    .ToList();
                if (hits.Count >= 2)
                {
                    XYZ first = hits.OrderBy(p => p.DistanceTo(line.GetEndPoint(0))).First(), last = hits.OrderBy(p => p.DistanceTo(line.GetEndPoint(0))).Last();
                    yield return new SleevePlacementItem { Run = run, Host = wall, Point = (first + last) * 0.5, WallName = rule?.BoxOutRuleName ?? wall.Element.Id.ToString() };
                }
            }
        }

        private static bool Inside(BoundingBoxXYZ box, XYZ p) =>
            p.X >= box.Min.X - 1e-6 && p.Y >= box.Min.Y - 1e-6 && p.Z >= box.Min.Z - 1e-6 && p.X <= box.Max.X + 1e-6 && p.Y <= box.Max.Y + 1e-6 && p.Z <= box.Max.Z + 1e-6;

        /// <summary>The run's centre line, its outer size, and its insulation thickness.</summary>
        private static (Line, double, double) GetRevitLinkedMepElementFamilyProperty(SleeveInstance placement) =>
            ((Line)((LocationCurve)placement.Run.Location).Curve,
             (placement.Run as MEPCurve)?.Diameter ?? 0,
             placement.Run.get_Parameter(BuiltInParameter.RBS_REFERENCE_INSULATION_THICKNESS)?.AsDouble() ?? 0);

        /// <summary>Moves <paramref name="element"/> from the ones left to the group being gathered.</summary>
        private static void RemoveProcessedElement(ref List<SleeveInstance> remaining, ref List<SleeveInstance> group, ref SleeveInstance element)
        {
            remaining.Remove(element);
            group.Add(element);
        }

        /// <summary>
        /// Places one sleeve on the host of the group, at the middle of the runs' ways through it, of the family and
        /// type that the manual parameters or the box-out rule give: as long as the host is thick (and the rule's
        /// extension), and as wide and deep as the runs across it (with insulation when asked) and the increments.
        /// Needs an open transaction.
        /// </summary>
        internal static void PlaceSleeveFamilyForElement(Document document, SleevesConfigurationData configuration, SleeveInstance[] group, BoxOutPlacementDefinition boxOut, ManualSleeveParameters manual)
        {
            if (group.Length == 0)
            {
                return;
            }
            ManualSleeveParameters parameters = manual ?? boxOut.GetSleeveParameters();
            FamilySymbol symbol = (manual != null ? ElementQueries.GetFamilySymbol(document, manual.FamilyName, manual.FamilyType, null) : boxOut.GetFamilySymbol(document))
                ?? throw new InvalidOperationException("The sleeve family " + parameters.FamilyName + " : " + parameters.FamilyType + " is not in the model.");
            if (!symbol.IsActive)
            {
                symbol.Activate();
            }
            XYZ direction = GetRevitLinkedMepElementFamilyProperty(group[0]).Item1.Direction;
            XYZ across = (Math.Abs(direction.Z) > 0.99 ? XYZ.BasisX : XYZ.BasisZ.CrossProduct(direction)).Normalize();
            XYZ up = direction.CrossProduct(across).Normalize();
            XYZ centre = group.Select(g => g.Point).Aggregate((a, b) => a + b) * (1.0 / group.Length);
            var extents = group.Select(g =>
            {
                (Line _, double size, double insulation) = GetRevitLinkedMepElementFamilyProperty(g);
                double half = size / 2 + (parameters.EvaluateInsulation ? insulation : 0);
                return (u: (g.Point - centre).DotProduct(across), v: (g.Point - centre).DotProduct(up), half);
            }).ToList();
            double width = extents.Max(e => e.u + e.half) - extents.Min(e => e.u - e.half) + parameters.IncrementWidthValue;
            double depth = extents.Max(e => e.v + e.half) - extents.Min(e => e.v - e.half) + parameters.IncrementHeightValue;
            double lengthBuffer = boxOut?.LengthExtensionValue ?? 0;
            var dimensions = new SleeveDimensions(group[0], lengthBuffer, parameters.IncrementWidthValue, parameters.IncrementHeightValue, width, depth, Math.Max(width, depth) / 2);
            FamilyInstance sleeve = document.Create.NewFamilyInstance(centre, symbol, group[0].Host.Element, StructuralType.NonStructural);
            sleeve.LookupParameter(LengthParameter)?.Set(group.Max(g => g.Host.Thickness) + dimensions.LengthBuffer);
            sleeve.LookupParameter("Width")?.Set(dimensions.CalculatedWidth);
            sleeve.LookupParameter("Depth")?.Set(dimensions.CalculatedDepth);
            sleeve.LookupParameter("Radius")?.Set(dimensions.CalculatedRadius);
        }

        /// <summary>The steps that take the runs of a placement apart: by host, then by the rule that names them.</summary>
        private sealed class DelegateCache
        {
            internal static readonly DelegateCache Handlers = new DelegateCache();

            internal ElementId GetLinkedElementId(SleeveInstance placement) => placement.Host.Element.Id;

            internal IEnumerable<IGrouping<string, SleeveInstance>> GroupByName(KeyValuePair<ElementId, SleeveInstance[]> host) => host.Value.GroupBy(p => p.WallName);

            internal Dictionary<string, SleeveInstance[]> ExpandGroups(IEnumerable<IGrouping<string, SleeveInstance>> groups) => groups.ToDictionary(g => g.Key, g => g.ToArray());

            internal IEnumerable<KeyValuePair<string, SleeveInstance[]>> SelectGroups(Dictionary<string, SleeveInstance[]> groups) => groups;

            internal IEnumerable<KeyValuePair<string, SleeveInstance[]>> SelectEntries(KeyValuePair<string, SleeveInstance[]> group) => new[] { group };
        }
    }

    /// <summary>The sleeve module of the add-in.</summary>
    internal sealed class SleevePlacerApplication : SleevePlacer
    {
    }
}
