using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex.Core.Revit.Sleeves.Models
{
    /// <summary>The placement of sleeves on the hosts that runs go through.</summary>
    internal static class PlaceSleevesCommands
    {
        /// <summary>The margin (feet) added to a rule's collinear tolerance: a sixth of an inch.</summary>
        internal const double minScaleDivide6 = 1.0 / 72;

        /// <summary>The host's and the run's ids of each placement.</summary>
        internal static IReadOnlyCollection<ElementId[]> GetLinkedWallElements(SleeveInstance[] placements) => placements.Select(p => p.Ids).ToList();

        /// <summary>The names of the placements' hosts: their ids.</summary>
        internal static IEnumerable<string> GetLinkedWallNames(SleeveInstance[] placements) => placements.Select(p => p.Host.Element.Id.ToString());

        /// <summary>Deletes the sleeves that stand on the hosts named <paramref name="hostNames"/>; needs an open transaction.</summary>
        internal static void DeleteExistingSleevesOnLinkedWalls(Document document, SleevesConfigurationData configuration, HashSet<string> hostNames)
        {
            foreach (FamilyInstance sleeve in new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .Where(i => SleevePlacer.IsSupportedSleeveFamilyInstance(i) && hostNames.Contains(i.Host.Id.ToString())).ToList())
            {
                document.Delete(sleeve.Id);
            }
        }

        /// <summary>
        /// Places the sleeves of the runs through the hosts (each pair of ids, the host's first); needs an open
        /// transaction. With manual parameters each run gets its own sleeve, unless <paramref name="combine"/> gives the
        /// runs through one host one sleeve; without, the rules place them, gathered by their box-out rules.
        /// </summary>
        internal static void PlaceMassSleevesWithWalls(Document document, SleevesConfigurationData configuration, IReadOnlyCollection<ElementId[]> hostAndRunIds, ManualSleeveParameters manual, bool combine)
        {
            SleeveInstance[] placements = hostAndRunIds.SelectMany(ids =>
            {
                Element run = document.GetElement(ids[1]), host = document.GetElement(ids[0]);
                return SleevePlacer.GetSleeveTypes(manual == null ? SleevePlacer.FindRule(configuration, run, host) : null, run, new[] { new WallThickness(host) });
            }).ToArray<SleeveInstance>();
            if (manual != null && !combine)
            {
                foreach (SleeveInstance placement in placements)
                {
                    SleevePlacer.PlaceSleeveFamilyForElement(document, configuration, new[] { placement }, null, manual);
                }
                return;
            }
            SleevePlacer.Instance.PlaceSleeves(document, placements, manual, null, null);
        }
    }
}
