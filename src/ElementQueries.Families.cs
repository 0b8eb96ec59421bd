using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>
        /// The family <paramref name="familyName"/> of <paramref name="document"/>; when the document has none and
        /// <paramref name="familyPath"/> is given, the family loaded from that file (in its own transaction, unless one is open), with
        /// <paramref name="loadOptions"/> when given. Null when neither has it.
        /// </summary>
        internal static Family FindFamily(Document document, string familyName, string familyPath, IFamilyLoadOptions loadOptions)
        {
            Family family = GetFamilies(document).FirstOrDefault(f => f.Name == familyName);
            if (family != null || string.IsNullOrEmpty(familyPath))
            {
                return family;
            }
            Action load = () =>
            {
                if (loadOptions != null)
                {
                    document.LoadFamily(familyPath, loadOptions, out family);
                }
                else
                {
                    document.LoadFamily(familyPath, out family);
                }
            };
            if (document.IsModifiable)
            {
                load();
            }
            else
            {
                RunInTransaction(document, "Load " + familyName, load);
            }
            return family;
        }

        /// <summary>The type <paramref name="typeName"/> of the family <paramref name="familyName"/>, found or loaded as <see cref="FindFamily"/> does; null when there is none.</summary>
        internal static FamilySymbol GetFamilySymbol(Document document, string familyName, string typeName, string familyPath) =>
            FindFamily(document, familyName, familyPath, null)?.GetFamilySymbolIds().Select(document.GetElement).OfType<FamilySymbol>().FirstOrDefault(s => s.Name == typeName);

        /// <summary>The families of <paramref name="document"/>.</summary>
        internal static IEnumerable<Family> GetFamilies(Document document) => new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>();
    }
}
