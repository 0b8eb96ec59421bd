/*
 * Gets the thickness of a wall, wall foundation, floor or face wall, along with the planar faces
 * of its solid geometry. Elements of any other kind, and elements with no bounding box, are marked
 * invalid. The constructor fills the names and faces first, then picks a thickness by the
 * element's runtime type. If the element lives in a document other than the active one, each solid
 * is moved by the matching link instance's transform, so the faces are in the active document's
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Curve = Autodesk.Revit.DB.Curve;
using Element = Autodesk.Revit.DB.Element;
using Face = Autodesk.Revit.DB.Face;
using Point = Autodesk.Revit.DB.Point;
using Solid = Autodesk.Revit.DB.Solid;
using Transform = Autodesk.Revit.DB.Transform;
using Wall = Autodesk.Revit.DB.Wall;
namespace alleBex
{
    internal class WallThickness
    {
        /// <summary>
        /// Must be set before the faces are read, because GetPlanarFaces reads this field.
        /// </summary>
        private readonly Element element;
        private readonly string typeName;
        private readonly string familyName;
        private readonly double thickness;
        private readonly bool isValid;
        private readonly Autodesk.Revit.DB.PlanarFace[] faces;

        internal WallThickness(Element sourceElement)
        {
            isValid = true;

            element = sourceElement;
            typeName = ElementQueries.GetTypeName(sourceElement);
            familyName = ElementQueries.GetFamilyOrCategoryName(sourceElement);
            // ToArray runs the lazy iterator here, once. The faces are gathered even when the
            // element later proves invalid.
            faces = GetPlanarFaces(AddinContext.ActiveDocument).ToArray();

            if (sourceElement.get_BoundingBox(null) == null)
            {
                // Thickness stays 0 whenever IsValid is false.
                isValid = false;
                return;
            }

            Wall wall = sourceElement as Wall;
            if (wall != null)
            {
                thickness = wall.Width;
                return;
            }

            WallFoundation foundation = sourceElement as WallFoundation;
            if (foundation != null)
            {
                double volume = ElementQueries.GetParameterOrBuiltInValue<double>(
                    foundation,
                    ResourceStrings.GetString(73192),
                    IntConstants.GetBuiltInParameter(20428),
                    Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope.OnlyInstanceParameters);
                double length = ElementQueries.GetParameterOrBuiltInValue<double>(
                    foundation,
                    ResourceStrings.GetString(30164),
                    IntConstants.GetBuiltInParameter(20440),
                    Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope.OnlyInstanceParameters);
                double width = ElementQueries.GetParameterOrBuiltInValue<double>(
                    foundation,
                    ResourceStrings.GetString(73205),
                    IntConstants.GetBuiltInParameter(20452),
                    Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope.OnlyInstanceParameters);

                // The average depth is volume over footprint. For example, volume 2, length 4 and
                // width 0.5 give 2 / 2 = 1. A zero length or width gives infinity or NaN instead
                // of an exception.
                thickness = volume / (length * width);
                return;
            }

            Floor floor = sourceElement as Floor;
            if (floor != null)
            {
                thickness = floor.get_Parameter(BuiltInParameter.FLOOR_ATTR_THICKNESS_PARAM).AsDouble();
                return;
            }

            FaceWall faceWall = sourceElement as FaceWall;
            if (faceWall != null)
            {
                thickness = (ElementQueries.GetFaceWallType(faceWall) as WallType).Width;
                return;
            }

            isValid = false;
        }


        internal Element Element => element;
        internal string Type => typeName;
        internal string Family => familyName;
        internal double Thickness => thickness;
        internal bool IsValid => isValid;
        public PlanarFace[] Faces => faces;

        private IEnumerable<PlanarFace> GetPlanarFaces(Document document)
        {
            Options options = new Options
            {
                ComputeReferences = false,
                DetailLevel = ViewDetailLevel.Medium,
                IncludeNonVisibleObjects = false
            };

            SleevePlacer placer = SleevePlacer.Instance;
            Dictionary<Document, (RevitLinkInstance, Document)[]> links = placer.LinkedDocuments;
            // If the active document has no entry, linked stays null and no transform is applied.
            links.TryGetValue(document, out var linked);

            RevitLinkInstance linkInstance = null;
            if (linked != null && linked.Any())
            {
                // FirstOrDefault returns a default tuple when no title matches, so linkInstance is
                // null in that case.
                linkInstance = linked.FirstOrDefault(IsSameDocument).Item1;
            }

            foreach (var geometryObject in element.get_Geometry(options) ?? Enumerable.Empty<GeometryObject>())
            {
                // Only solids are used; other geometry objects are skipped.
                if (!(geometryObject is Solid solid)) continue;

                FaceArray fa = solid.Faces;
                if (fa.Size == 0) continue;

                Document doc = element.Document;

                // The transform is applied only when the element comes from another document and a
                // link for it was found.
                if (doc != document && linkInstance != null)
                {
                    Transform transform = linkInstance.GetTransform();
                    solid = SolidUtils.CreateTransformed(solid, transform);
                }

                // Curved faces are dropped; only planar faces are yielded.
                foreach (var planarFace in solid.Faces.OfType<PlanarFace>())
                {
                    yield return planarFace;
                }
            }
        }


        private bool IsSameDocument((RevitLinkInstance, Document) link)
        {
            // The match is an ordinal title comparison, so two different documents with the same
            // title would count as the same.
            return string.Equals(
                ElementQueries.GetDocumentTitle(link.Item2),
                ElementQueries.GetDocumentTitle(element.Document));
        }
    }
}
