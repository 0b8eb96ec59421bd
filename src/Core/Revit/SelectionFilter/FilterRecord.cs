using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace alleBex.Core.Revit.SelectionFilter
{
    /// <summary>One of the user's own filters, as the filter store keeps it.</summary>
    [Serializable]
    public class SelectionFilterUserData
    {
        public SelectionFilter Filter { get; set; }
    }

    /// <summary>
    /// The filters of the filter store: the user's own, kept in the store's file
    /// (<see cref="SelectionFilterRememberedData.UserStoragePath"/>).
    /// </summary>
    internal class FilterRecord
    {
        private readonly List<SelectionFilter> selectionFilters = new List<SelectionFilter>();
        private SelectionFilterRememberedData rememberedData = new SelectionFilterRememberedData();

        /// <summary>The filters, in the store's order.</summary>
        internal IEnumerable<SelectionFilter> SelectionFilters => selectionFilters;

        /// <summary>Adds the filters of the store's file, when there is one.</summary>
        internal void AddFilters()
        {
            if (File.Exists(SelectionFilterRememberedData.UserStoragePath))
            {
                rememberedData = JsonLoader.Load<SelectionFilterRememberedData>(SelectionFilterRememberedData.UserStoragePath, true, true);
            }
            selectionFilters.AddRange(rememberedData.UserData.Select(u => u.Filter).Where(f => f != null));
        }

        /// <summary>Puts <paramref name="filter"/> in the place of <paramref name="replaced"/>, or at the end when that is null, and saves the store.</summary>
        internal void Store(SelectionFilter filter, SelectionFilter replaced = null)
        {
            int index = selectionFilters.IndexOf(replaced);
            if (index < 0)
            {
                selectionFilters.Add(filter);
            }
            else
            {
                selectionFilters[index] = filter;
            }
            Save();
        }

        /// <summary>Takes <paramref name="filter"/> out and saves the store.</summary>
        internal void Remove(SelectionFilter filter)
        {
            selectionFilters.Remove(filter);
            Save();
        }

        private void Save()
        {
            rememberedData.UserData = selectionFilters.Select(f => new SelectionFilterUserData { Filter = f }).ToArray();
            JsonLoader.Save(rememberedData, SelectionFilterRememberedData.UserStoragePath);
        }
    }

    /// <summary>The filters that a user picks from: those of the filter store.</summary>
    internal class SelectionFilterSource
    {
        public SelectionFilterSource()
        {
            var record = new FilterRecord();
            record.AddFilters();
            Filters = record.SelectionFilters.ToList();
        }

        public IList<SelectionFilter> Filters { get; }
    }

    /// <summary>The filter that a pick gives when the user picks none.</summary>
    internal static class SelectionFilterStore
    {
        internal static SelectionFilter Filter { get; }
    }

    /// <summary>A category that a filter may search, checked when it does.</summary>
    internal class FilterItem
    {
        public FilterItem(string name) { Name = name; }

        public string Name { get; }

        public bool IsSelected { get; set; }
    }
}
