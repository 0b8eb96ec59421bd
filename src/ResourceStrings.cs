namespace alleBex
{
    /// <summary>
    /// The add-in's hidden texts. Their data is not in the repository: each text is a placeholder that
    /// names its key.
    /// </summary>
    internal static class ResourceStrings
    {
        /// <summary>The text of key <paramref name="key"/>: "#" and the key.</summary>
        internal static string GetString(int key) => "#" + key;
    }
}
