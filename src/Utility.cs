using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace alleBex
{
    /// <summary>The add-in's settings file, and the helpers that its start uses.</summary>
    internal static class Utility
    {
        /// <summary>The setting <paramref name="name"/> of the add-in's settings file, its %VARIABLE% names expanded; null when it has none.</summary>
        internal static string ReadSetting(string name)
        {
            string value = ConfigurationManager.OpenExeConfiguration(typeof(Utility).Assembly.Location).AppSettings.Settings[name]?.Value;
            return value == null ? null : Environment.ExpandEnvironmentVariables(value);
        }

        /// <summary>
        /// The <typeparamref name="T"/> that <paramref name="source"/> holds: the JSON itself with <paramref name="isText"/>,
        /// else the path of its file. With <paramref name="ignoreErrors"/>, a source that can't be read gives null.
        /// </summary>
        internal static T DeserializeObject<T>(string source, bool isText, bool ignoreErrors) => JsonLoader.Load<T>(source, !isText, !ignoreErrors);

        /// <summary>Opens the family file that the setting "AutoLaunchRFAFile" names, for a debugging session.</summary>
        internal static void AutoLaunchRFA() => Process.Start(ReadSetting("AutoLaunchRFAFile"));
    }

    /// <summary>Helpers of the browser's editors.</summary>
    internal static class Util
    {
        /// <summary>Checks the values that <paramref name="value"/> lists in <paramref name="comboBox"/>.</summary>
        internal static void SetEditValue(DevExpress.XtraEditors.CheckedComboBoxEdit comboBox, string value) => comboBox.EditValue = value ?? "";
    }

    /// <summary>Small helpers of sequences.</summary>
    internal static class SequenceExtensions
    {
        /// <summary>Runs <paramref name="action"/> on each item.</summary>
        internal static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
            {
                action(item);
            }
        }

        /// <summary>The value of <paramref name="key"/>, or <paramref name="defaultValue"/> when <paramref name="dictionary"/> has none (as newer frameworks have it).</summary>
        internal static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue) =>
            dictionary.TryGetValue(key, out TValue value) ? value : defaultValue;

        /// <summary>Whether <paramref name="items"/> holds none.</summary>
        internal static bool IsEmpty(this System.Collections.ICollection items) => items.Count == 0;
    }
}
