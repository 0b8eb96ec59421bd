using System;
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
}
