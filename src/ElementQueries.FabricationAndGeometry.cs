using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;

namespace alleBex
{
    /// <summary>
    /// Extensions for Revit's FabricationPart class and Revit GeometryObjects.
    /// </summary>
    internal static partial class ElementQueries
    {
        /// <summary>
        /// Changes value of FabricationCustomDataType to a ParameterSpec.
        /// </summary>
        /// <param name="dbType">FabricationCustomDataType of a custom data entry</param>
        /// <returns>ParameterSpec</returns>
        public static ParameterSpec ToCustomDataSpec(this FabricationCustomDataType dbType)
        {
            // Only Integer and Real have their own specs. Every other custom data type is treated
            // as text.
            return
                dbType == FabricationCustomDataType.Integer ? ParameterSpec.Integer :
                dbType == FabricationCustomDataType.Real ? ParameterSpec.Number :
                ParameterSpec.Text;
        }

        /// <summary>
        /// Changes value of FabricationDimensionType to a StorageKey.
        /// </summary>
        /// <param name="fabDimType">FabricationDimensionType property of FabricationDimensionDefinition object</param>
        /// <returns>StorageKey</returns>
        public static StorageKey ToDimensionSpec(this FabricationDimensionType fabDimType)
        {
            // Only Global maps to its own key. Every other dimension type uses Default.
            return fabDimType == FabricationDimensionType.Global ? StorageKey.Global : StorageKey.Default;
        }

        /// <summary>
        /// Update a custom data value of a part.
        /// </summary>
        /// <param name="part">the instance of FabricationPart to use</param>
        /// <param name="customId">an existing custom data ID</param>
        /// <param name="value">some value to set</param>
        /// <param name="dataType">FabricationCustomDataType information about the value's data type (optional, read from the fabrication configuration otherwise)</param>
        /// <returns>True if the part holds the custom data, otherwise false.</returns>
        public static bool TrySetCustomData(this FabricationPart part, int customId, object value, FabricationCustomDataType? dataType = null)
        {
            // A null part, a null value or an ID the part does not carry all give false before
            // anything is written.
            if (part == null || value == null || !part.HasCustomData(customId))
                return false;

            // A type passed by the caller takes precedence and skips the configuration lookup.
            dataType = dataType ?? FabricationConfiguration.GetFabricationConfiguration(part.Document).GetPartCustomDataType(customId);
            string stringValue = value.ToString();

            if (dataType != null)
            {
                switch (dataType.Value)
                {
                    case FabricationCustomDataType.Text: part.SetPartCustomDataText(customId, stringValue); return true;
                    case FabricationCustomDataType.Integer:
                        // A value that is neither an int nor parses as one leaves the entry
                        // unchanged. True is still returned because the part holds the entry. Real
                        // below works the same way.
                        if (value is int intValue || int.TryParse(stringValue, out intValue)) part.SetPartCustomDataInteger(customId, intValue);
                        return true;
                    case FabricationCustomDataType.Real:
                        if (value is double doubleValue || double.TryParse(stringValue, out doubleValue)) part.SetPartCustomDataReal(customId, doubleValue);
                        return true;
                }
            }

            // Reached when no type could be found or the type is none of the three handled ones.
            throw new InvalidOperationException(Msgs.UnableToConvertCustomDataType(stringValue, dataType));
        }

        /// <summary>
        /// Parses the value of a part parameter and rounds it.
        /// </summary>
        /// <returns>The parsed value, 0 if it could not be parsed.</returns>
        public static double GetParsedParameterValue(this FabricationPart part)
        {
            Parameter parameter = part.get_Parameter(BuiltInParameter.FABRICATION_PART_LENGTH);
            // AsValueString returns the display string in the document's units, so the result is
            // in those units. Any text that is not a plain number, such as one with a unit symbol,
            // parses to 0.
            string text = parameter?.AsValueString();

            double.TryParse(text, out double value);

            // Math.Round rounds midpoints to even by default, so 1.125 becomes 1.12.
            return Math.Round(value, 2);
        }

        /// <summary>
        /// Returns the value of the first matching FabricationAncillaryUsage (if any).
        /// </summary>
        /// <param name="fabPart"></param>
        /// <returns></returns>
        public static double GetFirstAncillaryValue(this FabricationPart fabPart)
        {
            IList<FabricationAncillaryUsage> fabAncillaryUsages = fabPart.GetPartAncillaryUsage();
            // Names are matched on "linear" anywhere in the name, ignoring case. The first match's
            // length is returned, or 0 when none match.
            return fabAncillaryUsages.Where(a 
                => !string.IsNullOrEmpty(a.Name) 
                && a.Name.ToLower().Contains("linear"))
                .Select(a => a.Length).FirstOrDefault();
        }

        /// <summary>
        /// Get numerical value of FabricationDimensionDefinition off of FabricationDimensionDefinition object.
        /// <param name="dimensionID">an existing dimension ID</param>
        /// <returns>Value of FabricationDimensionDefinition (feet).</returns>
        /// </summary>
        public static double GetDimensionValue(this FabricationPart fabricationPart, int dimensionID)
        {
            FabricationDimensionDefinition fdd = fabricationPart.FindDimensionDefinition(dimensionID);

            // -1 marks a dimension ID the part does not have, so it can be told apart from a real
            // zero.
            if (fdd is null)
                return -1.0;

            return fabricationPart.GetDimensionValue(fdd);
        }

        /// <summary>
        /// Sets the length of a hanger rod, optionally attaching the rods to structure first.
        /// </summary>
        /// <param name="fabPart">instance of FabricationPart</param>
        /// <param name="rodIndex">index of the rod</param>
        /// <param name="rodLength">required rod length (ft)</param>
        /// <param name="attachToStructure">Set as True to try attaching the rods to structure</param>
        /// <returns>bool</returns>
        public static bool TryAdjustRodInfo(this FabricationPart fabPart, int rodIndex, double rodLength, bool attachToStructure)
        {
            FabricationRodInfo fabRodInfo = fabPart.GetRodInfo();

            // With no rod info the bound becomes -1, so any non-negative index also exits here. An
            // index past the last rod counts as success and nothing is changed.
            if ( rodIndex >= (fabRodInfo is null ? -1 : fabRodInfo.RodCount) )
                return true;

            if ( attachToStructure )
            {
                fabRodInfo.CanRodsBeHosted = true;
                fabRodInfo.AttachToStructure();

                // Once the rods are hosted on structure, the requested length is not applied and
                // success is reported.
                if ( fabRodInfo.IsAttachedToStructure )
                    return true;
            }

            // Reached when attaching was not asked for or did not succeed. Hosting is switched off
            // before the fixed length is written.
            fabRodInfo.CanRodsBeHosted = false;

            return fabRodInfo.SetRodLength(rodIndex, rodLength);
        }

        /// <summary>
        /// Gets a FabricationDimensionDefinition associated with a FabricationPart
        /// object based on an integer value ID provided.
        /// </summary>
        /// <param name="fabricationPart">the instance of the FabricationPart to use</param>
        /// <param name="dimensionID">integer ID of requested FabricationDimensionDefinition</param>
        /// <returns>FabricationDimensionDefinition (if successful, otherwise null)</returns>
        private static FabricationDimensionDefinition FindDimensionDefinition
            (
                this FabricationPart fabricationPart,
                int dimensionID
            )
        {
            // Dimensions are matched on LinkIndex, not on their position in the list, and the
            // first match wins.
            return fabricationPart.GetDimensions().FirstOrDefault(dim => dim.LinkIndex == dimensionID);
        }

        /// <summary>
        /// Get a part's diameter... in DECIMAL INCHES!
        /// </summary>
        /// <returns>The diameter of the part.</returns>
        public static double GetUnitValue(this FabricationPart fabPart) => fabPart.Diameter / (1.0 / 12.0);

        /// <summary>
        /// Dictionary of FabricationPartCompareType, strings...
        /// </summary>
        public static Dictionary<FabricationPartCompareType, string> FabricationPartCompareTypeLookup => FabricationCompareLabels;

        /// <summary>
        /// Get the intersection result between 2 curve objects.
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="otherCurve"></param>
        /// <returns></returns>
        public static (SetComparisonResult, IntersectionResult[]) IntersectWith
            (
                this Curve curve,
                Curve otherCurve
            )
        {
            IntersectionResultArray irArray;

            return (curve.Intersect(otherCurve, out irArray)).GetComparisonTuple_n_IntersectionResult_Array(irArray);
        }

        /// <summary>
        /// Extension method, non-specific use. Gets the SetComparisonResult and IntersectionResult array of a face intersecting with a curve. 
        /// </summary>
        /// <param name="face"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static (SetComparisonResult, IntersectionResult[]) IntersectWith
            (
                this Face face,
                Curve curve
            )
        {
            IntersectionResultArray irArray;

            return (face.Intersect(curve, out irArray)).GetComparisonTuple_n_IntersectionResult_Array(irArray);
        }

        /// <summary>
        /// Returns a tuple containing SetComparisonResult and IntersectionResult (singular).
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="otherCurve"></param>
        /// <returns></returns>
        public static (SetComparisonResult, IntersectionResult) FirstIntersection
            (
                this Curve curve,
                Curve otherCurve
            )
        {
            (SetComparisonResult setComparisonResult, IntersectionResult[] arr) = curve.IntersectWith(otherCurve);
            // A null array and an empty one both give a null intersection next to the comparison
            // result.
            return (setComparisonResult, arr?.FirstOrDefault());
        }

        /// <summary>
        /// Returns a tuple containing SetComparisonResult and IntersectionResult (singular).
        /// </summary>
        /// <param name="face"></param>
        /// <param name="curve"></param>
        /// <returns></returns>
        public static (SetComparisonResult, IntersectionResult) FirstIntersection
            (
                this Face face,
                Curve curve
            )
        {
            (SetComparisonResult setComparisonResult, IntersectionResult[] arr) = face.IntersectWith(curve);
            // Same rule as the curve overload: no array or no entries gives null.
            return (setComparisonResult, arr?.FirstOrDefault());
        }

        /// <summary>
        /// Gets a point from the plane through two points and a direction.
        /// </summary>
        /// <param name="direction">Direction spanning the plane from the first point</param>
        /// <param name="firstPoint"></param>
        /// <param name="secondPoint"></param>
        /// <param name="xyz">Point taken from the plane</param>
        /// <returns>True if found, otherwise false.</returns>
        public static bool TryGetPlaneProjection
            (
                this XYZ direction,
                XYZ firstPoint,
                XYZ secondPoint,
                out XYZ xyz
            )
        {
            // Plane.CreateByThreePoints needs three points that are not collinear. A direction
            // parallel to the segment (within the default 0.5°) or coincident points would put the
            // third point on the line through the first two.
            if (direction.IsParallelOrAntiParallel(secondPoint - firstPoint) || AreAlmostEqual(firstPoint, secondPoint))
            {
                xyz = null;
                return false;
            }

            // The third point is the first point offset by the direction, so the plane holds both
            // the segment and the direction.
            Plane plane = Plane.CreateByThreePoints(firstPoint, secondPoint, direction + firstPoint);
            // The result is the origin Revit gives the plane, not the projection of any input
            // point.
            xyz = plane.Origin;

            return true;
        }

        /// <summary>
        /// Determine if two vectors are aligned with one another.
        /// </summary>
        /// <returns>True if aligned, otherwise false.</returns>
        public static bool IsVerticallyAligned(this XYZ first, XYZ second)
        {
            // Zero-length vectors have no direction and are never reported as aligned.
            if (AreAlmostEqual(first, XYZ.Zero) || AreAlmostEqual(second, XYZ.Zero))
                return false;

            // The cross product vanishes for parallel and anti-parallel vectors alike, so both
            // count as aligned. Negating the first vector does not change that.
            return AreAlmostEqual((XYZ.Zero - first).CrossProduct(second), XYZ.Zero);
        }

        /// <summary>
        /// Determine if two vectors point in almost the same direction.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="arrPoint"></param>
        /// <param name="epsilon">tolerance in degrees</param>
        /// <returns>True if within epsilon, otherwise false.</returns>
        public static bool IsCloseToParallel(this XYZ point, XYZ arrPoint, double epsilon = 0.1)
        {
            XYZ v1 = point.Normalize();
            XYZ v2 = arrPoint.Normalize();

            double distance = v1.DistanceTo(v2);

            // For unit vectors the chord length d equals 2·sin(θ/2), so the angle in degrees is
            // asin(d/2)·360/π. For example, d = 0.01 gives about 0.57°, which fails the default
            // 0.1° tolerance. A chord of 2 or more means the vectors are opposite, and the check
            // also keeps Asin inside its domain.
            if (distance < 2.0)
                return Math.Asin(distance / 2.0) * 360.0 / Math.PI < epsilon;

            return false;
        }

        /// <summary>
        /// Determine if two vectors are parallel or anti-parallel within some epsilon.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="arrPoint"></param>
        /// <param name="epsilon"></param>
        /// <returns>True if within epsilon, otherwise false.</returns>
        public static bool IsParallelOrAntiParallel(this XYZ point, XYZ arrPoint, double epsilon = 0.5)
        {
            // The direction is checked as given, then reversed, so opposite vectors also pass. The
            // default tolerance here is 0.5°, against 0.1° in IsCloseToParallel.
            if (!point.IsCloseToParallel(arrPoint, epsilon))
                return point.IsCloseToParallel(arrPoint.Negate(), epsilon);

            return true;
        }

        /// <summary>
        /// Determine if two vectors are perpendicular within some epsilon.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="arrPoint"></param>
        /// <param name="epsilon"></param>
        /// <returns>True if within epsilon, otherwise false.</returns>
        public static bool IsPerpendicularTo(this XYZ point, XYZ arrPoint, double epsilon = 0.5)
        {
            double degrees = ToDegrees(point.AngleTo(arrPoint));

            if ((Math.Abs(degrees - 90.0)) <= epsilon)
                return true;

            return (Math.Abs(degrees - 270.0)) <= epsilon;
        }

        /// <summary>
        /// Determine if two lines are parallel within some epsilon.
        /// </summary>
        /// <param name="line"></param>
        /// <param name="otherLine"></param>
        /// <param name="epsilon"></param>
        /// <returns>True if within epsilon, otherwise false.</returns>
        public static bool AreLinesParallel(this Line line, Line otherLine, double epsilon = 0.1)
        {
            // Uses its own 0.1° default, tighter than the 0.5° of IsParallelOrAntiParallel.
            return line.Direction.IsParallelOrAntiParallel(otherLine.Direction, epsilon);
        }

        /// <summary>
        /// Gets the distance from a point to its projection onto the surface of a face.
        /// </summary>
        /// <param name="face"></param>
        /// <param name="point"></param>
        /// <returns>The distance to the projected point.</returns>
        public static double GetProjectedV
            (
                this Face face,
                XYZ point
            )
        {
            // Only the distance from the point to its projection is kept. The UV location on the
            // surface is discarded.
            face.GetSurface().Project(point, out UV _, out double uvParam);

            return uvParam;
        }

        /// <summary>
        /// Gets the distance between two points.
        /// </summary>
        /// <param name="fp"></param>
        /// <param name="sp"></param>
        /// <returns>0 if either point is missing, otherwise the distance between the two points.</returns>
        public static double GetDistanceTo
            (
                this XYZ fp,
                XYZ sp
            )
        {
            // A missing point gives 0, the same as two coincident points.
            if (fp is null || sp is null)
                return 0;

            return fp.DistanceTo(sp);
        }
    }
}
