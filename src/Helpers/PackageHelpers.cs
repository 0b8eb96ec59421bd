// The obfuscator's helpers of the prefab packages: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    internal static class TextHolder
    {
        internal static string Text => string.Empty;
    }

    internal static class SharedStateHolderEpsilon
    {
        internal static object StateEpsilon => GeneratorStepRunner.Steps;
    }

    internal static class StatusTextProvider
    {
        internal static string GetText() => SpoolGenerationCommand.HelpLinkUrl;
    }

    internal static class ToolTipProvider
    {
        internal static string Call() => SheetGroupCommand.HelpLinkUrl;
    }

    internal static class PackageListChecker
    {
        internal static bool HasAny(SheetGeneratorBase generator) => generator.GenerateSheets;
    }

    internal static class ViewSheetChecker
    {
        internal static bool HasSheets(SheetGeneratorBase generator) => generator.OpenSheets;
        internal static bool Invoke(SheetGeneratorBase generator) => generator.OpenSheets;
    }

    internal static class SingletonHolder303
    {
        internal static string GetValue(SheetGeneratorBase generator) => generator.TitleBlock;
        internal static string Invoke(SheetGeneratorBase generator) => generator.TitleBlock;
    }

    internal static class SheetParameterSetter
    {
        internal static void Apply(IPreFabPackage package, string titleBlock) => package.TitleBlock = titleBlock;
        internal static void Invoke(IPreFabPackage package, string titleBlock) => package.TitleBlock = titleBlock;
    }

    internal static class SingletonHolder0522
    {
        internal static ViewSheet GetSheet(IPreFabPackage package) => package.Sheet;
        internal static ViewSheet Invoke(IPreFabPackage package) => package.Sheet;
    }

    internal static class Holder0593
    {
        internal static UIDocument Convert(UIApplication application) => application.ActiveUIDocument;
        internal static UIDocument Get(Document document) => new UIDocument(document);
        internal static UIDocument Call(Document document) => new UIDocument(document);
    }

    internal static class PredicateArrayFactory
    {
        internal static Predicate<Element>[] CreateArray(int length) => new Predicate<Element>[length];
        internal static Predicate<Element>[] Create(int length) => new Predicate<Element>[length];
    }

    internal static class Holder50
    {
        internal static Selection Invoke(UIDocument document) => document.Selection;
        internal static Document Resolve(UIDocument document) => document.Document;
    }

    internal static class PackageElementReader
    {
        internal static Element[] Invoke(IPreFabPackage package) => package.GetElements(false);
    }

    internal static class InstanceHolder196
    {
        internal static AssemblyInstance[] Invoke(IPreFabPackage package) => package.Assemblies;
    }

    internal static class ViewSheetEnumerableHolder
    {
        internal static IEnumerable<ViewSheet> ViewSheets => IPreFabPackage.GetSheets(ActiveDocumentProvider.Invoke(), null);
    }

    internal static class InstanceHolder1074
    {
        internal static Transaction Call(Document document, string name) => new Transaction(document, name);
        internal static Transaction Create(Document document, string name) => new Transaction(document, name);
    }

    internal static class StaticHolder71
    {
        internal static string Invoke(IPreFabPackage package) => package.Name;
    }

    internal static class Holder089
    {
        internal static bool Invoke(HashSet<ElementId> ids, ElementId id) => ids.Contains(id);
    }

    internal static class Holder019
    {
        internal static ElementId Invoke(Element element) => element.Id;
        internal static ElementId Apply(Element element) => element.Id;
    }

    internal static class StringArrayLengthReader
    {
        internal static int GetLength(string[] items) => items.Length;
    }

    internal static class CollectorFactory
    {
        internal static FilteredElementCollector Call(Document document) => new FilteredElementCollector(document);
        internal static FilteredElementCollector Get(Document document) => new FilteredElementCollector(document);
        internal static FilteredElementCollector Create(Document document, ElementId viewId) => new FilteredElementCollector(document, viewId);
    }

    internal static class InstanceHolder0592
    {
        internal static FilteredElementCollector Call(FilteredElementCollector collector) => collector.WhereElementIsNotElementType();
        internal static FilteredElementCollector Invoke(FilteredElementCollector collector) => collector.WhereElementIsNotElementType();
    }

    internal static class ElementFilterProvider
    {
        internal static Func<Element, bool> Call() => ElementValidator.IsValid;
    }

    internal static class SelfHolder065
    {
        internal static IEnumerable<Element> Invoke(FilteredElementCollector collector, Func<Element, bool> filter) => collector.Where(filter);
    }

    internal static class ElementFilterChecker
    {
        internal static bool Invoke(Func<Element, bool> filter, Element element) => filter(element);
    }

    internal static class TextComparer
    {
        internal static bool Call(string first, string second) => string.Equals(first, second);
        internal static bool AreEqual(string first, string second) => string.Equals(first, second);
        internal static bool ecbcfeac134f8c2a5d307ebd71686654fc0(string first, string second) => string.Equals(first, second);
    }

    internal static class ElementIdProvider
    {
        internal static ElementId Invoke(Element element) => element.Id;
    }

    internal static class InstanceHolder10811
    {
        internal static void Invoke(IPreFabPackage package, string name) => package.Name = name;
    }

    internal static class StepCollectionProvider
    {
        internal static StepCollection<GeneratorStepRunner.Step> Call() => GeneratorStepRunner.Steps;
    }

    internal static class StepPackageSetter
    {
        internal static void Invoke(GeneratorStepRunner.Step step, IPreFabPackage package) => step.Package = package;
    }

    internal static class IvyHolder
    {
        internal static TransactionStatus Invoke(Transaction transaction) => transaction.Commit();
    }

    internal static class Sentinel101
    {
        internal static IEnumerable<BuiltInCategory> Call(ParameterBindingEntry entry) => entry.LimitToCategories;
    }

    internal static class InstanceHolder0342
    {
        internal static void Call(ParameterBindingEntry entry, IEnumerable<BuiltInCategory> categories) => entry.LimitToCategories = categories;
    }

    internal static class CategoryLimitReader
    {
        internal static IEnumerable<BuiltInCategory> Call(ParameterBindingEntry entry) => entry.LimitToCategories;
    }

    internal static class InstanceHolder1147
    {
        internal static string Value => typeof(FlagAvailability).FullName;
    }

    internal static class ServiceTypeHandle
    {
        internal static RuntimeTypeHandle GetTypeHandle() => typeof(alleBexApplication).TypeHandle;
    }
}
