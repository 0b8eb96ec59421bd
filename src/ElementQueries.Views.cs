using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>The host's colour of <paramref name="color"/>.</summary>
        internal static Color ToRevitColor(System.Drawing.Color color) => new Color(color.R, color.G, color.B);

        /// <summary>The instances nested in <paramref name="instance"/>; with <paramref name="recursive"/>, theirs too; with <paramref name="includeShared"/>, shared ones as well as the others.</summary>
        internal static List<Element> GetSubComponents(FamilyInstance instance, bool recursive, bool includeShared)
        {
            var found = new List<Element>();
            foreach (FamilyInstance nested in instance.GetSubComponentIds().Select(instance.Document.GetElement).OfType<FamilyInstance>())
            {
                found.Add(nested);
                if (recursive)
                {
                    found.AddRange(GetSubComponents(nested, true, includeShared));
                }
            }
            return found;
        }

        /// <summary>
        /// A section of <paramref name="type"/> across the model's elements, looking along <paramref name="viewDirection"/>
        /// with <paramref name="right"/> and <paramref name="up"/> as its axes; needs an open transaction.
        /// </summary>
        private static ViewSection CreateSection(Document document, ViewFamilyType type, XYZ right, XYZ up, XYZ viewDirection)
        {
            XYZ[] points = new FilteredElementCollector(document).WhereElementIsNotElementType().Select(e => e.get_BoundingBox(null)).Where(b => b != null).SelectMany(b => new[] { b.Min, b.Max }).DefaultIfEmpty(XYZ.Zero).ToArray();
            Func<XYZ, double> x = p => p.DotProduct(right), y = p => p.DotProduct(up), z = p => p.DotProduct(viewDirection);
            var box = new BoundingBoxXYZ
            {
                Transform = Transform.Identity,
                Min = new XYZ(points.Min(x) - 1, points.Min(y) - 1, points.Min(z) - 1),
                Max = new XYZ(points.Max(x) + 1, points.Max(y) + 1, points.Max(z) + 1)
            };
            box.Transform.BasisX = right;
            box.Transform.BasisY = up;
            box.Transform.BasisZ = viewDirection;
            return ViewSection.CreateSection(document, type.Id, box);
        }
    }
}
