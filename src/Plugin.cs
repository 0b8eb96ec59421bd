using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>The add-in as a whole, and the preferences that it keeps.</summary>
    internal sealed class Plugin
    {
        /// <summary>The add-in.</summary>
        internal static Plugin Instance { get; } = new Plugin();

        /// <summary>The user's preferences.</summary>
        internal PreferencesIni PreferencesIni { get; } = new PreferencesIni();
    }

    /// <summary>The user's preferences of the sheets that the add-in makes.</summary>
    internal sealed class PreferencesIni
    {
        /// <summary>The type of the viewports placed on sheets; the invalid id gives the document's default.</summary>
        internal ElementId ViewportTypeID { get; set; } = ElementId.InvalidElementId;
    }
}
