using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Talnelia.Autodesk.Revit.PublicDefinitions;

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

        /// <summary>
        /// The value of the parameter <paramref name="name"/> where <paramref name="scope"/> looks, else of the built-in
        /// parameter <paramref name="builtInParameter"/>; the default of <typeparamref name="T"/> when neither has one.
        /// </summary>
        internal static T GetParameterOrBuiltInValue<T>(Element element, string name, BuiltInParameter builtInParameter, ParameterScope scope) =>
            GetParameterValue(element, TryGetParameter(element, name, out _, scope) ? name : element.get_Parameter(builtInParameter)?.Definition.Name, default(T), scope);

        /// <summary>The name of <paramref name="element"/>'s type; null when it has none.</summary>
        internal static string GetTypeName(Element element) => element.Document.GetElement(element.GetTypeId())?.Name;

        /// <summary>The name of <paramref name="element"/>'s family: its type's family's, else its category's.</summary>
        internal static string GetFamilyOrCategoryName(Element element) =>
            (element.Document.GetElement(element.GetTypeId()) as FamilySymbol)?.Family?.Name ?? element.Category?.Name;

        /// <summary>The type of <paramref name="faceWall"/>.</summary>
        internal static Element GetFaceWallType(FaceWall faceWall) => faceWall.Document.GetElement(faceWall.GetTypeId());

        /// <summary>The title of <paramref name="document"/>.</summary>
        internal static string GetDocumentTitle(Document document) => document.Title;

        /// <summary>The linked models of <paramref name="document"/>, by their names, with their documents (null for one that is not loaded).</summary>
        internal static IEnumerable<KeyValuePair<string, Document>> GetLinkedDocuments(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(RevitLinkInstance)).Cast<RevitLinkInstance>()
                .Select(link => new KeyValuePair<string, Document>(link.Name, link.GetLinkDocument())).ToList();

        /// <summary>A length in feet as inches, with the inch mark when <paramref name="withoutUnit"/> is false.</summary>
        internal static string GetUnitDisplayValue(double feet, ForgeTypeId unit, bool withoutUnit) =>
            (feet * 12).ToString("0.###", System.Globalization.CultureInfo.InvariantCulture) + (withoutUnit ? "" : "\"");

        /// <summary>The length in feet that <paramref name="text"/> writes in inches (with or without the inch mark); 0 when it writes none.</summary>
        internal static double ConvertDouble(string text, ForgeTypeId unit) =>
            double.TryParse((text ?? "").Trim().TrimEnd('"'), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double inches) ? inches / 12 : 0;

        /// <summary>A value as a field shows it: a length in inches (with the inch mark unless <paramref name="withoutUnit"/>), another as it is.</summary>
        internal static string FormatValue(double value, object context, StorageKey? storageKey, bool withoutUnit) =>
            storageKey?.TypeId == StorageKey.Length.TypeId ? GetUnitDisplayValue(value, UnitTypeId.Inches, withoutUnit) : value.ToString(System.Globalization.CultureInfo.InvariantCulture);

        /// <summary>The categories of the elements that the add-in's element tools take.</summary>
        internal static HashSet<BuiltInCategory> GetIncludedCategories() => new HashSet<BuiltInCategory>(IncludedCategories);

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
