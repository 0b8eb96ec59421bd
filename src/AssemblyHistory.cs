using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using log4net;

namespace alleBex
{
    /// <summary>The history of the assembly edits: an entry for each changed pinned assembly.</summary>
    internal static class AssemblyHistory
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(AssemblyHistory));

        /// <summary>Notes that the user agreed to edit an assembly that another one is linked to.</summary>
        internal static void Confirm() => Log.Info("The user confirmed the edit of a linked assembly.");

        /// <summary>One edit of an assembly: by whom, which assembly, and by which command.</summary>
        [Serializable]
        public class Entry
        {
            public string User { get; set; }
            public int AssemblyId { get; set; }
            public string AssemblyName { get; set; }
            public string Command { get; set; }
            public DateTime Time { get; set; } = DateTime.Now;
        }
    }

    /// <summary>Records kept in a JSON file in the user's folder, one list a record type.</summary>
    internal class RecordStore<T>
    {
        /// <summary>The file of the records.</summary>
        internal string FilePath => Path.Combine(new CommandContext().UserFolder, typeof(T).DeclaringType?.Name + typeof(T).Name + ".json");

        /// <summary>The stored records.</summary>
        internal List<T> Load() => (File.Exists(FilePath) ? JsonLoader.Load<List<T>>(FilePath, true, false) : null) ?? new List<T>();

        /// <summary>Adds <paramref name="record"/> to the stored records.</summary>
        internal void Save(T record) => JsonLoader.Save(Load().Concat(new[] { record }).ToList(), FilePath);
    }

    /// <summary>Lets a pick take the elements that pass all of its predicates: the assembly pick's filter.</summary>
    internal class ElementSelectionFilter : ElementPredicateFilter
    {
        internal ElementSelectionFilter(Predicate<Element>[] predicates) : base(predicates) { }
    }

    /// <summary>The assembly commands' settings: what a member pick takes, and who edits.</summary>
    internal class AssemblySettings
    {
        /// <summary>A member pick takes the model's elements, and assemblies, whose members join.</summary>
        internal ISelectionFilter CreateSelectionFilter() => new ElementPredicateFilter(new Predicate<Element>[] { ElementValidator.IsValid });

        /// <summary>The user who edits.</summary>
        internal string GetCurrentValue() => Environment.UserName;
    }
}
