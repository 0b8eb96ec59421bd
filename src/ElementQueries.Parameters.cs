using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        private sealed partial class BuiltInParameterLookup
        {
            public BuiltInParameter ParameterId;
        }

        private sealed class PointConversionContext
        {
            public ProviderSlotRecord record;
        }

        /// <summary>The built-in category of <paramref name="category"/>.</summary>
        internal static BuiltInCategory GetBuiltInCategory(Category category) => (BuiltInCategory)category.Id.IntegerValue;

        /// <summary>The file of <paramref name="document"/>.</summary>
        internal static string GetDocumentPath(Document document) => document.PathName;

        /// <summary>The kind of <paramref name="element"/>: the name of its class.</summary>
        internal static string GetElementKind(Element element) => element.GetType().Name;

        /// <summary>A parameter name as a template writes it, without the backticks around it.</summary>
        internal static string NormalizeParameterName(string name) => name.Trim(BacktickCharacter);

        /// <summary>The value of <paramref name="parameter"/> as text: as the host shows it with <paramref name="includeUnits"/>, else its plain value.</summary>
        internal static string FormatParameterValue(Parameter parameter, bool includeUnits) =>
            includeUnits ? parameter.AsValueString() : parameter.AsString() ?? parameter.AsValueString();

        /// <summary>Whether the two points are within <see cref="Tolerance"/> of each other.</summary>
        internal static bool AreAlmostEqual(XYZ first, XYZ second) => first.DistanceTo(second) < Tolerance;

        /// <summary>The angle <paramref name="radians"/> in degrees.</summary>
        internal static double ToDegrees(double radians) => radians * 180.0 / Math.PI;

        /// <summary>The comparison result with the intersections as an array (null when there are none).</summary>
        internal static (SetComparisonResult, IntersectionResult[]) GetComparisonTuple_n_IntersectionResult_Array(this SetComparisonResult result, IntersectionResultArray results) =>
            (result, results?.Cast<IntersectionResult>().ToArray());
    }
}
