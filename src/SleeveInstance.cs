using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>One run through one host: where a sleeve goes, and the rule (or host) that its group is named by.</summary>
    internal class SleeveInstance
    {
        internal Element Run { get; set; }

        internal WallThickness Host { get; set; }

        /// <summary>The middle of the run's way through the host.</summary>
        internal XYZ Point { get; set; }

        /// <summary>The box-out rule that places the sleeve; with none, the host's id.</summary>
        internal string WallName { get; set; }

        /// <summary>The host's id, then the run's.</summary>
        internal ElementId[] Ids => new[] { Host.Element.Id, Run.Id };
    }

    /// <summary>A run through a host as the stored rules configure it.</summary>
    internal class SleevePlacementItem : SleeveInstance
    {
    }

    /// <summary>The texts of the sleeve placement.</summary>
    internal static class Messages
    {
        internal const string SleeveCountForSelectedLinkedWalls = "Sleeves for the selected walls:";
        internal const string SleeveName_With_Number = "\n{0}: {1}";
        internal const string NoSleevesForSelectedLinkedWalls = "\nNo sleeves for the selected walls.";
        internal const string SleeveCountTitle = "Sleeve count";
        internal const string SleeveUpdate = "Update sleeves";
    }

    internal static class CollectionUtils
    {
        /// <summary>The items by their keys, in the order that the keys first come.</summary>
        internal static Dictionary<TKey, T[]> GroupToDictionary<T, TKey>(IEnumerable<T> items, Func<T, TKey> key) => items.GroupBy(key).ToDictionary(g => g.Key, g => g.ToArray());

        internal static bool IsNullOrEmpty<T>(IEnumerable<T> items) => items == null || !items.Any();

        /// <summary>Takes a pair apart, as a foreach over a dictionary writes it.</summary>
        internal static void Deconstruct<TKey, TValue>(this KeyValuePair<TKey, TValue> pair, out TKey key, out TValue value)
        {
            key = pair.Key;
            value = pair.Value;
        }
    }
}

namespace alleBex.Core.Database
{
    using Autodesk.Revit.DB;
    using Talnelia.Util.Logging;

    /// <summary>Changes of a document that may be shared between users.</summary>
    internal static class WorksharingUtilityExtension
    {
        /// <summary>Runs <paramref name="action"/>, which removes placed families, in a transaction named <paramref name="name"/>.</summary>
        internal static void DecreaseFamilyCounterForModelGroups(Document document, string name, Logger logger, System.Action action) =>
            alleBex.ElementQueries.RunInTransaction(document, name, action);
    }
}
