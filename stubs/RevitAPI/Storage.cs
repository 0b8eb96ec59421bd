// Stand-in for the host's API (Autodesk.Revit.DB.ExtensibleStorage): the texts that an add-in stores in a
// document, each under a schema's id and a field's name. The host keeps them in data-storage elements
// through schemas and entities; the stand-in keeps the texts themselves, saved in the model file (ModelXml).
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Document
    {
        private readonly Dictionary<(Guid Schema, string Field), string> settings = new Dictionary<(Guid Schema, string Field), string>();

        /// <summary>The stored settings, for the model file.</summary>
        internal IDictionary<(Guid Schema, string Field), string> StoredSettings => settings;

        /// <summary>The text stored in the field <paramref name="fieldName"/> of the schema <paramref name="schemaId"/>; null when none is.</summary>
        public string GetStoredSetting(Guid schemaId, string fieldName) => settings.TryGetValue((schemaId, fieldName), out string value) ? value : null;

        /// <summary>
        /// Stores <paramref name="value"/> in the field <paramref name="fieldName"/> of the schema <paramref name="schemaId"/>
        /// (null removes it); needs an open transaction, whose rollback restores the text stored before.
        /// </summary>
        public void SetStoredSetting(Guid schemaId, string fieldName, string value)
        {
            var key = (schemaId, fieldName);
            bool had = settings.TryGetValue(key, out string old);
            Changing(() =>
            {
                settings.Remove(key);
                if (had)
                {
                    settings.Add(key, old);
                }
            });
            settings.Remove(key);
            if (value != null)
            {
                settings.Add(key, value);
            }
        }
    }
}
