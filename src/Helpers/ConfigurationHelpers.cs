// The obfuscator's helpers of the configuration store: each stands for one call, constructor or property access.
using System;
using System.Windows.Forms;
using alleBex.Core.Revit.Framework;

namespace alleBex
{
    internal static class Anchor088
    {
        internal static Guid Invoke(ConfigurationDataBase config) => config.RevitStorageSchemaGuid;
    }

    internal static class SingletonHolder0212
    {
        internal static string Invoke(ConfigurationDataBase config) => config.RevitFieldName;
    }

    internal static class SelfInstanceHolder105
    {
        internal static bool Invoke(ConfigurationDataBase config) => config.IsUserSpecific;
    }

    internal static class OnyxCase
    {
        internal static string Invoke() => Environment.UserName;
    }

    internal static class CharFilter
    {
        internal static bool Invoke(char character) => char.IsLetterOrDigit(character);
    }

    internal static class InstanceDefaultHolder05
    {
        internal static string Invoke(string text) => text.ToLowerInvariant();
    }

    internal static class Weir
    {
        internal static object Invoke(char character) => (int)character;
    }

    internal static class ConfigurationDataBaseCaster
    {
        internal static ConfigurationDataBase CastToConfigurationDataBase(object value) => value as ConfigurationDataBase;
    }

    internal static class InstanceHolder073
    {
        internal static string Invoke(ConfigurationDataBase config) => config.DefaultConfigurationData;
    }

    internal static class TypeDisplayNames
    {
        internal static string Invoke(Type type) => type.Name;
    }

    internal static class Sentinel057
    {
        internal static string Invoke(ConfigurationDataBase config) => config.DefaultConfigurationFileName;
    }

    internal static class SingletonHolder853
    {
        internal static Exception Invoke(string message) => new InvalidOperationException(message);
    }

    internal static class InstanceHolder03
    {
        internal static void Invoke(SelectionFilterFormBase form, string json) => form.StoredJson = json;
    }

    internal static class StoredJsonReader
    {
        internal static string Invoke(SelectionFilterFormBase form) => form.StoredJson;
    }

    internal static class CamasHolder
    {
        internal static void Invoke(IDocumentSource source, Action saveToRevit) => source.SaveToRevit = saveToRevit;
    }

    internal static class FormClosingHooks
    {
        internal static void Invoke(Form form, FormClosingEventHandler handler) => form.FormClosing += handler;
        internal static void Create(Form form, FormClosingEventHandler handler) => form.FormClosing += handler;
    }

    internal static class InstanceHolder105
    {
        internal static string Invoke(string first, string second, string third, string fourth) => string.Concat(first, second, third, fourth);
        internal static string Create(string first, string second, string third, string fourth) => string.Concat(first, second, third, fourth);
        internal static string Format(string first, string second, string third, string fourth) => string.Concat(first, second, third, fourth);
        internal static string Call(string first, string second, string third, string fourth) => string.Concat(first, second, third, fourth);
        internal static string Concat(string first, string second, string third, string fourth) => string.Concat(first, second, third, fourth);
    }

    internal static class InstanceHolder658
    {
        internal static void Invoke(IDisposable disposable) => disposable.Dispose();
    }

    internal static class DefaultsProvider
    {
        internal static ConfigurationDefaults Get() => new ConfigurationDefaults();
    }

    /// <summary>The defaults of the point settings.</summary>
    internal sealed class ConfigurationDefaults
    {
        internal string DefaultJson => new Core.Revit.Points.PointGenerationData().Json;
    }
}
