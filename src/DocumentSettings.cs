using System;
using System.Security.Cryptography;
using System.Text;
using Autodesk.Revit.DB;
using Newtonsoft.Json;

namespace alleBex
{
    /// <summary>
    /// The add-in's settings stored in a document, each under a schema name and a key: the host's
    /// extensible storage, in which a schema is found by its name.
    /// </summary>
    internal static class DocumentSettings
    {
        /// <summary>The name of the schema of the settings of <paramref name="company"/> with the id <paramref name="id"/>.</summary>
        internal static string GetName<T>(string company, Guid id, string key) => company + "_" + typeof(T).Name + "_" + id.ToString("N");

        /// <summary>The setting <paramref name="key"/> of the schema, or the default of <typeparamref name="T"/> when the document stores none.</summary>
        internal static T GetSettings<T>(Document document, string company, Guid id, string key)
        {
            string stored = document.GetStoredSetting(SchemaId(GetName<T>(company, id, key)), key);
            return stored == null ? default : typeof(T) == typeof(string) ? (T)(object)stored : JsonConvert.DeserializeObject<T>(stored);
        }

        /// <summary>Stores <paramref name="value"/> as the setting <paramref name="key"/> of the schema <paramref name="name"/>; needs an open transaction.</summary>
        internal static void SaveAppSetting<T>(Document document, string name, string key, T value) =>
            document.SetStoredSetting(SchemaId(name), key, value is string text ? text : JsonConvert.SerializeObject(value));

        private static Guid SchemaId(string name)
        {
            using (MD5 md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(name)));
            }
        }
    }
}
