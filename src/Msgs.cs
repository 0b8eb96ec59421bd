using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>
    /// The add-in's messages that are built from values.
    /// </summary>
    internal static class Msgs
    {
        /// <summary>
        /// The message when a value cannot be written as a fabrication custom data type.
        /// </summary>
        internal static string UnableToConvertCustomDataType(string value, FabricationCustomDataType? dataType) =>
            string.Format("Unable to convert '{0}' to the custom data type {1}.", value, dataType?.ToString() ?? "(unknown)");
    }
}
