using System;
using System.IO;
using log4net;
using Newtonsoft.Json;

namespace alleBex
{
    /// <summary>Reads and writes the add-in's JSON files and texts.</summary>
    internal static class JsonLoader
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(JsonLoader));

        /// <summary>
        /// The <paramref name="type"/> that <paramref name="source"/> holds: the JSON text itself, or with
        /// <paramref name="fromFile"/> the path of its file. A source that can't be read gives null unless
        /// <paramref name="throwOnError"/> is set.
        /// </summary>
        internal static object Load(string source, Type type, bool fromFile, bool throwOnError)
        {
            try
            {
                return JsonConvert.DeserializeObject(fromFile ? File.ReadAllText(source) : source, type);
            }
            catch (Exception e) when (!throwOnError && (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is JsonException || e is NotSupportedException))
            {
                Log.Debug("Can't read " + type.Name + " from " + (fromFile ? source : "text"), e);
                return null;
            }
        }

        /// <summary>As <see cref="Load(string, Type, bool, bool)"/>.</summary>
        internal static T Load<T>(string source, bool fromFile, bool throwOnError) => (T)Load(source, typeof(T), fromFile, throwOnError);

        /// <summary>Writes <paramref name="value"/> as JSON to the file <paramref name="path"/>, making its folder.</summary>
        internal static void Save(object value, string path)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, JsonConvert.SerializeObject(value, Formatting.Indented));
        }
    }
}
