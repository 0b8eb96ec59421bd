// Stand-in for the host's API (links): an instance of another model file linked into the document (the model
// file's Class="RevitLinkInstance", whose Path names the linked model file, relative to the document's own file).
// The linked document is opened when it is first asked for, and is read only. The stand-in places every link at
// the origin, unturned: its transform is the identity.
using System;
using System.IO;

namespace Autodesk.Revit.DB
{
    /// <summary>A linked model.</summary>
    public class RevitLinkInstance : Element
    {
        private string path;
        private Document linkDocument;

        /// <summary>The linked document; null when its file is not there.</summary>
        public Document GetLinkDocument()
        {
            if (linkDocument == null && path != null)
            {
                string fullPath = Path.Combine(Path.GetDirectoryName(Document.PathName) ?? "", path);
                linkDocument = File.Exists(fullPath) ? Document.Application.OpenDocumentFile(fullPath) : null;
            }
            return linkDocument;
        }

        /// <summary>
        /// The link's placement: where the linked model's coordinates stand in this document. The stand-in places
        /// links at the origin, unturned, so this is Transform.Identity.
        /// </summary>
        public Transform GetTransform() => Transform.Identity;

        internal override void ReadAttributes(Func<string, string> attribute) => path = attribute("Path");

        internal override void WriteAttributes(Action<string, object> attribute)
        {
            if (path != null)
            {
                attribute("Path", path);
            }
        }
    }
}
