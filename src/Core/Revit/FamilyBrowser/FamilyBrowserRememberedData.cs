using System;

namespace alleBex.Core.Revit.FamilyBrowser
{
    /// <summary>What the family browser remembers between sessions: its view, its filters, the favourites and the hotkeys.</summary>
    [Serializable]
    public class FamilyBrowserRememberedData
    {
        /// <summary>Whether the tiles page, rather than the grid page, was shown.</summary>
        public bool ShowAlternatePage { get; set; }

        /// <summary>The checked filter button; -1 for none.</summary>
        public int FilterButtonIndex { get; set; } = -1;

        /// <summary>The checked group button; -1 for none.</summary>
        public int CardViewGroupIndex { get; set; } = -1;

        public string AutoFilterBy { get; set; } = "";
        public string CategoryFilter { get; set; } = "";
        public string TypeFilter { get; set; } = "";
        public string ManufacturerFilter { get; set; } = "";

        /// <summary>The names of the favourite items.</summary>
        public string[] FavoriteNames { get; set; } = Array.Empty<string>();

        public HotKeyBinding[] HotKeyBindings { get; set; } = Array.Empty<HotKeyBinding>();
    }

    /// <summary>The hotkey of a browser item, by the item's name.</summary>
    [Serializable]
    public class HotKeyBinding
    {
        public string CompanyName { get; set; }
        public string HotKeyList { get; set; }
    }
}
