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
        internal static Document Invoke() => Application?.ActiveUIDocument?.Document;

        /// <summary>As <see cref="Invoke"/>.</summary>
        internal static Document Get() => Invoke();

        /// <summary>As <see cref="Invoke"/>.</summary>
        internal static Document Call() => Invoke();

        /// <summary>As <see cref="GetCurrent"/>.</summary>
        internal static DocumentContext GetActive() => GetCurrent();

        /// <summary>As <see cref="GetCurrent"/>.</summary>
        internal static DocumentContext GetActiveDocument() => GetCurrent();

        /// <summary>What the active document offers the family browser.</summary>
        internal static DocumentContext GetCurrent() => new DocumentContext(Application?.ActiveUIDocument);

        /// <summary>The host's application.</summary>
        internal static RevitApplication GetApplication() => Application?.Application;
    }
}
