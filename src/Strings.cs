namespace alleBex
{
    /// <summary>The texts of the user shortcuts editor, its button and its icon.</summary>
    internal static class Strings
    {
        internal const string RunAlignment_Button_Help = "User\r\nShortcuts";
        internal const string RunAlignment_Definition = "Edits your shortcuts: each opens a file or program of yours.";
        internal const string RunAlignment_Button_HelpIcon = "RibbonIcon32.png";
        internal const string Shortcuts_Form_NotFound = "The file was not found.";

        /// <summary>The key under which the document stores the run alignment configuration.</summary>
        internal const string RevitDataField_RunAlignment = "RunAlignmentConfigurationData";
    }
}
