using System;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace alleBex.Core.Revit.Framework
{
    /// <summary>
    /// A configuration that the add-in keeps in a document's storage and in a JSON file: where it is
    /// stored, its defaults, and the editor that shows it.
    /// </summary>
    [Serializable]
    public abstract class ConfigurationDataBase
    {
        /// <summary>The id under which the document stores the configuration.</summary>
        internal abstract Guid RevitStorageSchemaGuid { get; }

        /// <summary>The key under which the document stores the configuration.</summary>
        internal abstract string RevitFieldName { get; }

        /// <summary>The JSON of the configuration when neither the document nor its file holds one.</summary>
        internal abstract string DefaultConfigurationData { get; }

        /// <summary>The name of the configuration's file.</summary>
        internal virtual string DefaultConfigurationFileName => RevitFieldName;

        /// <summary>The namespace of the configuration's class, under which its embedded files are found.</summary>
        internal string BaseNamespace => GetType().Namespace;

        /// <summary>Whether each user keeps an own configuration in the document.</summary>
        internal virtual bool IsUserSpecific => false;

        /// <summary>The configuration as JSON.</summary>
        internal string Json => JsonConvert.SerializeObject(this, GetType(), Formatting.Indented, null);

        /// <summary>The editor of the configuration; null when it has none.</summary>
        internal abstract IDocumentSource CreateEditor();
    }

    /// <summary>An editor of a configuration of the type <typeparamref name="T"/>.</summary>
    internal interface IConfigurable<T> where T : ConfigurationDataBase
    {
        T Configuration { get; set; }

        void Save();
    }

    /// <summary>Saves an editor's configuration to the document when the editor closes with OK.</summary>
    internal class ConfigurationEditorBinding<T> where T : ConfigurationDataBase
    {
        internal ConfigurationEditorBinding(IConfigurable<T> view)
        {
            if (view is Form form && view is IDocumentSource source)
            {
                form.FormClosed += (sender, e) =>
                {
                    if (form.DialogResult == DialogResult.OK)
                    {
                        source.SaveToRevit?.Invoke();
                    }
                };
            }
        }
    }
}
