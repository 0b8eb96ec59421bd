namespace alleBex.Core.Revit.Utility
{
    /// <summary>Empty and null strings, each read as the other.</summary>
    internal static class StringExtensions
    {
        /// <summary>Null for an empty string.</summary>
        internal static string ToNullIfEmpty(this string text) => string.IsNullOrEmpty(text) ? null : text;

        /// <summary>An empty string for null.</summary>
        internal static string NullToEmpty(this string text) => text ?? string.Empty;
    }
}
