using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using alleBex.Core.Revit.FamilyBrowser;
using Newtonsoft.Json;

namespace alleBex
{
    /// <summary>A family type of the content library, as its catalog describes it, with the user's favourite mark and hotkey.</summary>
    public class FamilyContentItem
    {
        /// <summary>The item's name, which its favourite mark and hotkey are remembered by.</summary>
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>The name of the family.</summary>
        public string Family { get; set; }

        /// <summary>The name of the family's type; empty for the family's first type.</summary>
        public string TypeDisplay { get; set; }

        public string CategoryId { get; set; }
        public string SubCategoryId { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string HardwareFinish { get; set; }
        public string HardwareSize { get; set; }
        public string HardwareType { get; set; }

        /// <summary>The family file; the catalog gives it relative to the library's folder.</summary>
        public string Path { get; set; }

        /// <summary>The name of the library that holds the item.</summary>
        [JsonIgnore]
        public string LibraryName { get; set; }

        [JsonIgnore]
        public bool IsFavorite { get; set; }

        [JsonIgnore]
        public string Hotkey { get; set; }

        /// <summary>As <see cref="Hotkey"/>.</summary>
        [JsonIgnore]
        public string Notes
        {
            get => Hotkey;
            set => Hotkey = value;
        }

        /// <summary>The item's picture on its tile.</summary>
        [JsonIgnore]
        public Image Image => ContentLibrary.Picture;

        /// <summary>The item's picture in its tip.</summary>
        [JsonIgnore]
        public Image Preview => ContentLibrary.Picture;
    }

    /// <summary>
    /// The content library: a folder of family files and its catalog, <c>Catalog.json</c>, a list of the items that
    /// it offers. The folder is the setting "ContentLibraryPath", relative to the add-in's folder.
    /// </summary>
    internal static class ContentLibrary
    {
        private static Image picture;

        /// <summary>The library's folder.</summary>
        internal static string Folder => System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(ContentLibrary).Assembly.Location), Utility.ReadSetting("ContentLibraryPath") ?? "ContentLibrary");

        /// <summary>The picture of an item that the library has none of: the add-in's placeholder art.</summary>
        internal static Image Picture => picture ?? (picture = Image.FromStream(ResourceLoader.GetEmbededResource("alleBex.Resources.RibbonIcon32.png")));

        /// <summary>The items of the catalog, with their favourite marks as the items loaded last have them (else as the browser remembers them) and hotkeys as it remembers them.</summary>
        internal static IEnumerable<FamilyContentItem> LoadItems()
        {
            string catalog = System.IO.Path.Combine(Folder, "Catalog.json");
            FamilyBrowserRememberedData remembered = Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);
            foreach (FamilyContentItem item in (File.Exists(catalog) ? JsonLoader.Load<FamilyContentItem[]>(catalog, true, false) : null) ?? Array.Empty<FamilyContentItem>())
            {
                item.Path = System.IO.Path.Combine(Folder, item.Path ?? "");
                item.LibraryName = new DirectoryInfo(Folder).Name;
                item.IsFavorite = (DashboardForm.ContentItems?.Where(i => i.IsFavorite).Select(i => i.Name) ?? remembered.FavoriteNames).Contains(item.Name);
                item.Hotkey = remembered.HotKeyBindings.FirstOrDefault(h => h.CompanyName == item.Name)?.HotKeyList;
                yield return item;
            }
        }
    }
}
