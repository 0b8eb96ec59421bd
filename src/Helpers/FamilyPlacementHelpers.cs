// The obfuscator's helpers of the marker placement: each stands for one call, constructor or property access.
using System;

namespace alleBex
{
    internal static class InstanceHolder516
    {
        internal static string GetHelpText() => PointPlacementCommandOne.HelpLinkUrl;
    }

    internal static class HelpTextHolderTwo
    {
        internal static string GetHelpText() => PointPlacementCommandTwo.HelpLinkUrl;
    }

    internal static class HelpTextHolderThree
    {
        internal static string GetHelpText() => PointPlacementCommandThree.HelpLinkUrl;
    }

    internal static class ClassNameProvider
    {
        internal static string Get() => typeof(FlagAvailability).FullName;
    }

    internal static class ReflectionHelper
    {
        internal static Type Invoke(object value) => value.GetType();
    }

    internal static class TypeNameResolver
    {
        internal static string Invoke(Type type) => type.Name;
    }

    internal static class SelfHolder1132
    {
        internal static string Invoke(string text) => text.Trim();
    }
}
