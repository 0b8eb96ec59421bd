using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace alleBex.Utils
{
    /// <summary>Helpers of dictionaries and sequences.</summary>
    internal static class CollectionExtensions
    {
        /// <summary>Whether the dictionary is null or holds nothing.</summary>
        internal static bool IsNullOrEmpty<TKey, TValue>(this IDictionary<TKey, TValue> dictionary) => dictionary == null || dictionary.Count == 0;

        /// <summary>The value of <paramref name="key"/>; <paramref name="value"/>, added, when there is none.</summary>
        internal static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            if (!dictionary.TryGetValue(key, out TValue found))
            {
                dictionary.Add(key, found = value);
            }
            return found;
        }

        /// <summary>The items in batches of <paramref name="size"/>, in order; the last may be smaller.</summary>
        internal static IEnumerable<IEnumerable<T>> Batch<T>(this IEnumerable<T> items, int size) =>
            items.Select((item, index) => (item, index)).GroupBy(p => p.index / size, p => p.item).Select(g => g.ToList());
    }
}

namespace alleBex
{
    /// <summary>The add-in's embedded text files.</summary>
    internal static class TextFile
    {
        /// <summary>The text of the resource <paramref name="name"/> embedded in <paramref name="type"/>'s assembly.</summary>
        internal static string GetResourceFileContents(Type type, string name)
        {
            using (var reader = new StreamReader(ResourceLoader.GetEmbeddedResourceStream(type.Assembly, name)))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

namespace alleBex.Core
{
    /// <summary>The folders of the user's files of the add-in.</summary>
    internal static class PathUtil
    {
        internal static string CompanyNameForFilePath => alleBex.Core.Revit.Framework.ApplicationBase.CompanyJsonName;

        internal static string AppName => new CommandContext().ProductName;

        /// <summary>The first of the folders, with its environment variables expanded, that can be created; the user's application data folder when none can.</summary>
        internal static string TrimAndCreateDirectory(params string[] folders)
        {
            foreach (string folder in folders.Select(f => Environment.ExpandEnvironmentVariables(f.Trim())).Where(f => !f.Contains("%")))
            {
                try
                {
                    return Directory.CreateDirectory(folder).FullName;
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
            return Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), CompanyNameForFilePath)).FullName;
        }
    }

    internal static class StringUtil
    {
        internal static string AssemblyVersion => typeof(StringUtil).Assembly.GetName().Version.ToString();
    }
}
