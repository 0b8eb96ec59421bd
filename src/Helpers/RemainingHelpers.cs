// The obfuscator's helpers of the remaining files (the resource labels, the slot builder): each stands for one
// call, constructor or property access.
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace alleBex
{
    internal static class ResourceManagerFactory
    {
        internal static ResourceManager ecbcfeac134f8c2a5d307ebd71686654fc0(string baseName, Assembly assembly) => new ResourceManager(baseName, assembly);
    }

    internal static class StaticHolder462
    {
        internal static Assembly ec572926f8685387fe5338aa574159d7270(Type type) => type.Assembly;
    }

    internal static class SettingsEntryTypeProvider
    {
        internal static RuntimeTypeHandle GetSettingsEntryHandle() => typeof(ResourceStrings2).TypeHandle;
    }

    internal static class ResourceManagerProvider
    {
        internal static ResourceManager ecbcfeac134f8c2a5d307ebd71686654fc0() => ResourceStrings2.ResourceManager;
    }

    internal static class BristleHolder
    {
        internal static string ec572926f8685387fe5338aa574159d7270(ResourceManager resourceManager, string name, CultureInfo culture) => resourceManager.GetString(name, culture);
    }

    internal static class OpaqueArrayFactory1
    {
        internal static ValueConverter[] CreateArray(int length) => new ValueConverter[length];
    }
}
