// The obfuscator's helpers of the element queries: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;

namespace alleBex
{
    internal static class LambdaCacheFactory
    {
        internal static ElementQueries.DelegateCache Create() => new ElementQueries.DelegateCache();
    }

    internal static class CategoryFilterFactory
    {
        internal static ElementCategoryFilter Create(BuiltInCategory category) => new ElementCategoryFilter(category);
        internal static ElementCategoryFilter Call(BuiltInCategory category) => new ElementCategoryFilter(category);
    }

    internal static class ClassFilterFactory
    {
        internal static ElementClassFilter Create(Type type) => new ElementClassFilter(type);
    }

    internal static class ConnectorPropertyHolder
    {
        internal static ConnectorProfileType Invoke(Connector connector) => connector.Shape;
    }

    internal static class ConnectorTypeReader
    {
        internal static ConnectorType Invoke(Connector connector) => connector.ConnectorType;
    }

    internal static class InstanceHolder1087
    {
        internal static Domain Invoke(Connector connector) => connector.Domain;
    }

    internal static class DomainArrayFactory
    {
        internal static Domain[] CreateArray(int length) => new Domain[length];
    }

    internal static class ProtectedSelfHolder16
    {
        internal static ConnectorSet Invoke(Connector connector) => connector.AllRefs;
    }

    internal static class InstanceHolder1043
    {
        internal static bool Invoke(ConnectorSet connectors) => connectors.IsEmpty;
    }

    internal static class StaticHolder412
    {
        internal static Connector Invoke(IList<Connector> connectors, int index) => connectors[index];
    }

    internal static class InstanceHolder1202
    {
        internal static Transform Invoke(Connector connector) => connector.CoordinateSystem;
    }

    internal static class DataFormatter
    {
        internal static XYZ Invoke(Transform transform) => transform.BasisZ;
    }

    internal static class InstanceHolder244
    {
        internal static Document Invoke(RevitLinkInstance link) => link.GetLinkDocument();
    }

    internal static class InstanceHolder0620
    {
        internal static string Invoke(Document document) => document.Title;
    }

    internal static class DocumentTitleReader
    {
        internal static string Invoke(Document document) => InstanceHolder0620.Invoke(document);
    }

    internal static class InstanceHolder434
    {
        internal static string Call(ref KeyValuePair<string, Document> entry) => entry.Key;
    }

    internal static class SingletonHolder1013
    {
        internal static Family Invoke(FamilySymbol symbol) => symbol.Family;
    }

    internal static class SingletonHolder0102
    {
        internal static int Invoke(ElementId id) => id.IntegerValue;
    }

    internal static class StaticInstanceHolder104
    {
        internal static double Invoke(Level level) => level.Elevation;
    }

    internal static class InstanceHolder182
    {
        internal static bool Invoke(View3D view) => view.IsSectionBoxActive;
    }

    internal static class ElementPropertyHolder
    {
        internal static Category Invoke(Element element) => element.Category;
    }

    internal static class DrosHolder
    {
        internal static string Invoke(Category category) => category?.Name;
    }

    internal static class ConduitSizeExpansion
    {
        internal static IEnumerable<ConduitSize> Expand(ref KeyValuePair<string, ConduitSizes> entry) => entry.Value;
    }

    internal static class ServiceIdReader
    {
        internal static int Invoke(FabricationService service) => service.ServiceId;
    }

    internal static class StaticHolder112
    {
        internal static string Invoke(FabricationService service) => service.Name;
    }

    internal static class TextIndexFinder
    {
        internal static int Invoke(string text, string value) => text.IndexOf(value, StringComparison.Ordinal);
    }

    internal static class SelfHolder012
    {
        internal static string Invoke(string text, int startIndex) => text.Substring(startIndex);
    }

    internal static class TextTrimmer
    {
        internal static string Invoke(string text, char[] trimChars) => text.Trim(trimChars);
    }

    internal static class Formatter
    {
        internal static bool Invoke(FabricationServiceButton button) => button.IsEnabled;
    }

    internal static class AncillaryTypeArrayFactory
    {
        internal static FabricationAncillaryType[] Create(int length) => new FabricationAncillaryType[length];
    }

    internal static class InstanceHolder245
    {
        internal static FabricationAncillaryType Invoke(FabricationAncillaryUsage usage) => usage.Type;
    }

    internal static class AncillaryQuantityReader
    {
        internal static double Invoke(FabricationAncillaryUsage usage) => usage.Quantity;
    }

    internal static class SelfInstanceHolder93
    {
        internal static double Invoke(XYZ point) => point.X;
    }

    internal static class YCoordinateReader
    {
        internal static double Invoke(XYZ point) => point.Y;
    }

    internal static class InstanceHolder060
    {
        internal static double Invoke(XYZ point) => point.Z;
        internal static double Invoke(double value) => Math.Abs(value);
    }

    internal static class UCoordinateReader
    {
        internal static double Invoke(UV point) => point.U;
    }

    internal static class Anchor063
    {
        internal static double Invoke(UV point) => point.V;
    }

    internal static class CategoryCheck
    {
        internal static bool Invoke(Category category) => category.AllowsBoundParameters;
    }

    internal static class CategoryIdReader
    {
        internal static ElementId Invoke(Category category) => category.Id;
    }

    internal static class ParameterIdReader
    {
        internal static ElementId Invoke(Parameter parameter) => parameter.Id;
    }

    internal static class WillowBox
    {
        internal static FilteredElementCollector Invoke(FilteredElementCollector collector) => collector.WhereElementIsElementType();
    }

    internal static class BindingNameReader
    {
        internal static string Invoke(ParameterBindingEntry entry) => entry.ParameterName;
    }

    internal static class BindingPathReader
    {
        internal static string Invoke(ParameterBindingEntry entry) => entry.GroupName;
    }

    internal static class FillPatternReader
    {
        internal static FillPattern Invoke(FillPatternElement element) => element.GetFillPattern();
    }

    internal static class SolidFillReader
    {
        internal static bool Invoke(FillPattern pattern) => pattern.IsSolidFill;
    }

    internal static class ViewFamilyReader
    {
        internal static ViewFamily Invoke(ViewFamilyType type) => type.ViewFamily;
    }

    internal static class InstanceHolder562
    {
        internal static ElementId Invoke(ScheduleSheetInstance instance) => instance.ScheduleId;
    }

    internal static class TextContainsCheck
    {
        internal static bool Invoke(string text, string value) => text.Contains(value);
    }

    internal static class InstanceHolder0395
    {
        internal static XYZ Invoke(PlanarFace face) => face.FaceNormal;
    }

    internal static class DefaultHolder03
    {
        internal static bool Call(ElementId first, ElementId second) => first == second;
    }

    internal static class ElementIdComparer
    {
        internal static bool Call(ElementId first, ElementId second) => DefaultHolder03.Call(first, second);
    }

    internal static class Catalog
    {
        internal static bool Invoke(HashSet<string> set, string item) => set.Contains(item);
    }

    internal static class Anchor045
    {
        internal static bool Invoke(Document document, string path, IFamilyLoadOptions options, out Family family) => document.LoadFamily(path, options, out family);
    }

    internal static class FamilyLoadCall
    {
        internal static bool Invoke(Document document, string path, out Family family) => document.LoadFamily(path, out family);
    }

    internal static class InstanceHolder144
    {
        internal static List<Definition>.Enumerator Invoke(List<Definition> definitions) => definitions.GetEnumerator();
    }

    internal static class DefinitionEnumeratorMover
    {
        internal static bool Call(ref List<Definition>.Enumerator enumerator) => enumerator.MoveNext();
    }

    internal static class DefinitionEnumeratorReader
    {
        internal static Definition Call(ref List<Definition>.Enumerator enumerator) => enumerator.Current;
    }

    internal static class DocumentBindingsReader
    {
        internal static BindingMap Invoke(Document document) => document.ParameterBindings;
    }

    internal static class InstanceHolder556
    {
        internal static bool Invoke(BindingMap bindings, Definition definition) => bindings.Contains(definition);
    }

    internal static class InternalDefinitionTryCaster
    {
        internal static InternalDefinition TryCast(Definition definition) => definition as InternalDefinition;
    }

    internal static class SelfInstanceHolder92
    {
        internal static ElementId Invoke(InternalDefinition definition) => definition.Id;
    }

    internal static class InstanceHolder098
    {
        internal static ICollection<ElementId> Invoke(Document document, ElementId id) => document.Delete(id);
    }

    internal static class DefinitionNameReader
    {
        internal static string Invoke(Definition definition) => definition.Name;
    }

    internal static class StringEqualityChecker
    {
        internal static bool Invoke(string first, string second) => string.Equals(first, second);
    }

    internal static class LineAppender
    {
        internal static StringBuilder Invoke(StringBuilder output, string name, string value) => output.Append(name).Append('\t').AppendLine(value);
    }

    internal static class MatchTextReader
    {
        internal static string Invoke(Match match) => match.Value;
    }

    internal static class ProtectedSelfHolder58
    {
        internal static bool Invoke(Func<Parameter, bool> filter, Parameter parameter) => filter(parameter);
    }

    internal static class ResultListAdder
    {
        internal static void Invoke(List<(string, string)> results, (string, string) entry) => results.Add(entry);
    }

    internal static class TemporaryViewModeSetter
    {
        internal static void Invoke(View view, TemporaryViewMode mode) => view.DisableTemporaryViewMode(mode);
    }

    internal static class InstanceHolder0154
    {
        internal static bool Invoke(Element element, View view) => element.CanBeHidden(view);
    }

    internal static class InstanceHolder0466
    {
        internal static void Invoke(View view, List<ElementId> elementIds) => view.IsolateElementsTemporary(elementIds);
    }

    internal static class OverrideSettingsFactory
    {
        internal static OverrideGraphicSettings Call() => new OverrideGraphicSettings();
    }

    internal static class InstanceDefaultHolder02
    {
        internal static OverrideGraphicSettings Call(OverrideGraphicSettings settings, bool halftone) => settings.SetHalftone(halftone);
    }

    internal static class InstanceHolder0805
    {
        internal static OverrideGraphicSettings Invoke(OverrideGraphicSettings settings, int transparency) => settings.SetSurfaceTransparency(transparency);
    }

    internal static class ProtectedSelfHolder81
    {
        internal static void Invoke(List<ElementId> ids, Action<ElementId> action) => ids.ForEach(action);
    }

    internal static class Holder0162
    {
        internal static void Invoke(View view, ElementId id, OverrideGraphicSettings settings) => view.SetElementOverrides(id, settings);
    }

    internal static class SingletonHolder1014
    {
        internal static int Call() => Environment.CurrentManagedThreadId;
    }

    internal static class SingletonHolder0213
    {
        internal static int Invoke(ScheduleDefinition definition) => definition.GetFieldCount();
    }

    internal static class SingletonHolder713
    {
        internal static ScheduleField Invoke(ScheduleDefinition definition, int index) => definition.GetField(index);
    }

    internal static class Holder0674
    {
        internal static NotSupportedException Call() => new NotSupportedException();
    }

    internal static class ScheduleFieldIdReader
    {
        internal static ElementId Invoke(ScheduleField field) => field.ParameterId;
    }

    internal static class MenuHandler
    {
        internal static Document Invoke(ViewSheet sheet) => sheet.Document;
    }

    internal static class ViewportCaster
    {
        internal static Viewport CastToViewport(Element element) => element as Viewport;
    }

    internal static class SingletonHolder1276
    {
        internal static ElementId Invoke(Viewport viewport) => viewport.ViewId;
    }
}
