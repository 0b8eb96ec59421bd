namespace Resources
{
    /// <summary>The texts and icon of the add-in's main ribbon buttons.</summary>
    internal static class UIProp
    {
        internal const string ButtonText = "alleBex";
        internal const string TooltipMessage = "Runs the alleBex main command.";
        internal const string RibbonIcon32 = "RibbonIcon32.png";
    }

    /// <summary>The add-in's project texts.</summary>
    internal static class ProjectData
    {
        internal const string ProjectDomain = "alleBex";

        /// <summary>The description of a command of the project's domain.</summary>
        internal static string GetProjectDomainString(string domain) => domain + " tools for Revit";
    }
}
