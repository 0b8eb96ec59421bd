using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace alleBex
{
    /// <summary>The session and document that the running command was handed by the host.</summary>
    internal static class ActiveDocumentProvider
    {
        /// <summary>The host's session, handed on by each command as it starts.</summary>
        internal static UIApplication Application { get; set; }

        /// <summary>The active document.</summary>
        internal static Document Get() => Application?.ActiveUIDocument?.Document;

        /// <summary>What the active document offers the family browser.</summary>
        internal static DocumentContext GetCurrent() => new DocumentContext(Application?.ActiveUIDocument);

        /// <summary>The host's application.</summary>
        internal static RevitApplication GetApplication() => Application?.Application;
    }
}
