/*
 * Configuration objects derived from ConfigurationDataBase are persisted as JSON in three places:
 * Revit document storage, a settings file, and the built-in DefaultConfigurationData. GetIdAndKey
 * derives the storage identity, and both LoadConfiguration and StoreInDocument rely on it, so a
 * stored entry is the one later loads read. Loading tries document storage first and copies any
 * fallback result into the document. ShowConfigurationDialog loads a configuration and opens its
 * editor form. The form's save action writes to the document, and a closing handler decides
 * whether the form may close.
 */
using System.Linq;
using Autodesk.Revit.DB;
using System;
using System.IO;
using System.Windows.Forms;
using alleBex.Core.Revit.Framework;

namespace alleBex
{
    /// <summary>
    /// Defines extension methods that store and retrieve configuration settings from a Revit project.
    /// Provides a wrapper for the Revit storage entities.
    /// </summary>
    static class ConfigurationHelper
    {
        /// <summary>
        /// Derives the document storage id and key. When IsUserSpecific holds, a suffix from the
        /// user name is added to the key and a new Guid is built from the old id plus the new key,
        /// so each suffix gets its own entry.
        /// </summary>
        private static void GetIdAndKey(this ConfigurationDataBase config, out Guid id, out string key)
        {
            // These values are returned unchanged for configurations that are not user specific,
            // so every user shares one document entry.
            id = config.RevitStorageSchemaGuid;
            key = config.RevitFieldName;

            if (config.IsUserSpecific)
            {
                // Characters that are not letters or digits are swapped for one fixed character,
                // so the suffix can hold no others.
                char[] suffix = Environment.UserName
                    .Select(c => !char.IsLetterOrDigit(c) ? (char)IntConstants.Get(86864) : c)
                    .ToArray();

                // The suffix is appended after a resource-string separator and lowercased, so user
                // names that differ only in case map to the same key.
                key = string.Concat(key, ResourceStrings.GetString(4048), new string(suffix).ToLowerInvariant());
                // The key is cut to a constant length, and Math.Min stops the requested length
                // from exceeding the key's own length.
                key = key.Substring(IntConstants.Get(836), Math.Min(key.Length, IntConstants.Get(840)));

                // Each character of the id text plus the key is formatted by a resource format
                // string with its character code. The joined result is sliced to parse a Guid, so
                // the new id depends on both the schema guid and the user-specific key.
                string hex = string.Join("", (id.ToString() + key)
                    .Select(c => string.Format(ResourceStrings.GetString(260412), (int)c)));
                id = new Guid(hex.Substring(IntConstants.Get(844), IntConstants.Get(848)));
            }
        }

        /// <summary>
        /// A fresh instance supplies the runtime type, id, key and defaults, and the untyped result
        /// is cast back to TConfiguration.
        /// </summary>
        public static TConfiguration LoadConfiguration<TConfiguration>(this Document document) where TConfiguration : ConfigurationDataBase, new() => (TConfiguration)document.LoadConfiguration(new TConfiguration());

        /// <summary>
        /// Lookup order is document storage, then the configuration file, then
        /// DefaultConfigurationData. Settings found outside the document are written into it, so
        /// later loads read them from there.
        /// </summary>
        private static ConfigurationDataBase LoadConfiguration(this Document document, ConfigurationDataBase config)
        {
            // The runtime type is passed to JsonLoader so that a derived configuration
            // deserializes as its concrete class.
            Type type = config.GetType();
            config.GetIdAndKey(out Guid id, out string key);

            // The result is cast with as, so anything that is not a ConfigurationDataBase counts
            // as missing and moves the lookup on to the file.
            ConfigurationDataBase settings = JsonLoader.Load(DocumentSettings.GetSettings<string>(document, ApplicationBase.CompanyJsonName, id, key), type, IntConstants.Get(852) != 0, IntConstants.Get(856) != 0) as ConfigurationDataBase;

            if (settings == null)
            {
                settings = JsonLoader.Load(config.GetConfigurationPath(IntConstants.Get(860) != 0), type, IntConstants.Get(864) != 0, IntConstants.Get(868) != 0) as ConfigurationDataBase;

                if (settings == null)
                {
                    try
                    {
                        settings = JsonLoader.Load(config.DefaultConfigurationData, type, IntConstants.Get(872) != 0, IntConstants.Get(876) != 0) as ConfigurationDataBase;

                        // A null result is turned into an exception so that it ends in the same
                        // catch as a parse failure.
                        if (settings == null) throw new InvalidOperationException();
                    }
                    catch
                    {
                        // Any failure while reading the defaults is replaced by one exception that
                        // names the configuration type, and the original exception is dropped.
                        throw new Exception(string.Concat(ResourceStrings.GetString(4051), type.Name, ResourceStrings.GetString(4090)));
                    }
                }

                // This line runs only when the document had no usable entry.
                document.StoreInDocument(settings);
            }

            return settings;
        }

        public static TConfiguration LoadFromSource<TConfiguration>(this TConfiguration config) where TConfiguration : ConfigurationDataBase, new()
        {
            string path = config.GetConfigurationPath(IntConstants.Get(880) != 0);
            // A missing file falls back to DefaultConfigurationData, and nothing is stored in the
            // document here.
            return JsonLoader.Load<TConfiguration>(File.Exists(path) ? File.ReadAllText(path) : config.DefaultConfigurationData, IntConstants.Get(884) != 0, IntConstants.Get(888) != 0);
        }

        public static string GetConfigurationPath(this ConfigurationDataBase config, bool useUserFolder = false)
        {
            // The user folder is used when asked for, or for a user-specific configuration whose
            // shared file is absent. For example, with IsUserSpecific true and no file in
            // ConfigurationDirectory, the path points into the user folder.
            string path = Path.Combine(AddinContext.ConfigurationDirectory, config.DefaultConfigurationFileName);

            if (useUserFolder || config.IsUserSpecific && !File.Exists(path))
            {
                path = Path.Combine(new CommandContext().UserFolder, config.DefaultConfigurationFileName);
            }

            return path;
        }

        public static void SaveConfiguration<TConfiguration>(this TConfiguration config) where TConfiguration : ConfigurationDataBase, new()
        {
            // The flag comes from a fresh instance, so it works even when config is null.
            // User-specific types always save to the user folder.
            string path = config.GetConfigurationPath(new TConfiguration().IsUserSpecific);
            string directory = Path.GetDirectoryName(path);

            // The directory is created first because File.WriteAllText needs an existing folder.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            // A null config writes the DefaultConfigurationData instead.
            File.WriteAllText(path, config != null ? config.Json : new TConfiguration().DefaultConfigurationData);
        }

        public static void StoreInDocument(this Document document, ConfigurationDataBase config)
        {
            config.GetIdAndKey(out Guid id, out string key);
            // Revit allows document changes only inside a transaction. The entry name is built
            // from the same id and key that LoadConfiguration reads.
            ElementQueries.RunInTransaction(document, ResourceStrings.GetString(4215) + config.GetType().Name, () => DocumentSettings.SaveAppSetting<string>(document, DocumentSettings.GetName<string>(ApplicationBase.CompanyJsonName, id, key), key, config.Json));
        }

        public static DialogResult ShowConfigurationDialog<TConfiguration>(this Document document) where TConfiguration : ConfigurationDataBase, new()
        {
            // Loading may itself write to the document when the settings came from the file or the
            // defaults.
            TConfiguration config = document.LoadConfiguration<TConfiguration>();
            IDocumentSource source = config.CreateEditor();
            SelectionFilterFormBase form = source as SelectionFilterFormBase;

            if (form == null)
            {
                throw new InvalidOperationException(ResourceStrings.GetString(4226));
            }

            ActionButton.Invoke(form).Initialize(config);
            // StoredJson holds the last saved JSON and is the baseline for spotting unsaved edits
            // on close.
            form.StoredJson = config.Json;

            IConfigurable<TConfiguration> view = source as IConfigurable<TConfiguration>;
            // An editor that does not implement IConfigurable is disposed, and a constant result
            // is returned without showing the form.
            if (view == null)
            {
                form.Dispose();
                return (DialogResult)IntConstants.Get(892);
            }

            try
            {
                bool perUser = config.IsUserSpecific;
                // Titles for user-specific configurations also carry the current user name.
                form.Text = string.Concat(
                    perUser ? ResourceStrings.GetString(4336) : ResourceStrings.GetString(4321),
                    ResourceStrings.GetString(3539),
                    source.Title,
                    perUser ? string.Concat(ResourceStrings.GetString(4345), Environment.UserName, ResourceStrings.GetString(4350)) : "");

                EditorEventBinder.Bind(form, source.Content, source.Path, IntConstants.Get(896) != 0);
                view.Configuration = config;

                // StoredJson is updated after storing, so changes already saved are not treated as
                // unsaved when the form closes.
                source.SaveToRevit = () =>
                {
                    TConfiguration edited = view.Configuration;
                    document.StoreInDocument(edited);
                    form.StoredJson = edited.Json;
                    view.Save();
                };

                new ConfigurationEditorBinding<TConfiguration>(view);

                form.FormClosing += (sender, e) =>
                {
                    // A close whose reason is not in this array is let through with no checks.
                    CloseReason[] reasons = new CloseReason[IntConstants.Get(86872)];
                    reasons[IntConstants.Get(86876)] = (CloseReason)IntConstants.Get(86880);

                    if (!reasons.Contains(e.CloseReason))
                    {
                        return;
                    }

                    // A cancel already set elsewhere is left as it is.
                    if (e.Cancel)
                    {
                        return;
                    }

                    // For one constant DialogResult, whether closing is cancelled depends on
                    // ValidateSettings.
                    if ((int)((System.Windows.Forms.Form)sender).DialogResult == IntConstants.Get(86884))
                    {
                        e.Cancel = (form.ValidateSettings() ? 1 : 0) == IntConstants.Get(86888);
                        return;
                    }

                    // Otherwise the outcome depends on whether the current JSON differs from
                    // StoredJson and, when it does, on the answer to a confirmation prompt.
                    bool modified = (string.Equals(form.StoredJson, view.Configuration.Json) ? 1 : 0) == IntConstants.Get(86892);
                    e.Cancel = (!modified
                        ? IntConstants.Get(86900)
                        : (MessageBoxPresenter.Confirm(ResourceStrings.GetString(11967), ResourceStrings.GetString(12119)) ? 1 : 0) == IntConstants.Get(86896) ? 1 : 0) != 0;
                };

                // ShowDialog blocks until the form closes and is owned by the add-in's owner
                // window.
                return form.ShowDialog(AddinContext.OwnerWindow);
            }
            finally
            {
                // The finally block disposes the form on every exit from the try, including
                // exceptions.
                if (form != null)
                {
                    form.Dispose();
                }
            }
        }
    }
}
