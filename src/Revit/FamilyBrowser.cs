using System.Collections.Generic;
using System.IO;
using alleBex.Core.Revit.FamilyBrowser;

namespace alleBex.Revit
{
    /// <summary>The family browser's remembered data, kept in a JSON file in the user's folder.</summary>
    internal static class FamilyBrowser
    {
        private static readonly Dictionary<string, FamilyBrowserRememberedData> Loaded = new Dictionary<string, FamilyBrowserRememberedData>();

        /// <summary>The file of the remembered data.</summary>
        internal static string RememberedDataJSONPath => Path.Combine(new CommandContext().UserFolder, "FamilyBrowser.json");

        /// <summary>The remembered data of the file <paramref name="path"/>, read once and then shared, so that every change lands in one object.</summary>
        internal static FamilyBrowserRememberedData RememberedDataFromJSON(string path)
        {
            if (!Loaded.TryGetValue(path, out FamilyBrowserRememberedData data))
            {
                data = (File.Exists(path) ? JsonLoader.Load<FamilyBrowserRememberedData>(path, true, false) : null) ?? new FamilyBrowserRememberedData();
                Loaded[path] = data;
            }
            return data;
        }

        /// <summary>Writes the remembered data of the file <paramref name="path"/> to it.</summary>
        internal static void RememberedDataToJSON(string path) => JsonLoader.Save(RememberedDataFromJSON(path), path);
    }
}
