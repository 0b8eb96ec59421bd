// The obfuscator's helpers of the assembly edit: each stands for one call, constructor or property access.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

namespace alleBex
{
    internal static class ResourceStringProvider
    {
        internal static string GetString(int key) => ResourceStrings.GetString(key);
    }

    internal static class ResourceReader
    {
        internal static int ReadInt32(int key) => IntConstants.Get(key);
    }

    internal static class AvatarCards
    {
        internal static UIApplication GetApplication(ExternalCommandData commandData) => commandData.Application;
    }

    internal static class ActiveDocumentAccessor
    {
        internal static UIDocument GetUiDocument(UIApplication application) => application.ActiveUIDocument;
    }

    internal static class ServiceHolder051
    {
        internal static Document GetDocument(UIDocument document) => document.Document;
    }

    internal static class SignalRelay
    {
        internal static View GetActiveView(Document document) => document.ActiveView;
    }

    internal static class ElementIdAccessor
    {
        internal static ElementId GetId(Element element) => element.Id;
        internal static ElementId ResolveId(Element element) => element.Id;
    }

    internal static class ReferencedTypeC
    {
        internal static bool Evaluate(UIDocument document) => EditorEventBinder.IsAlternateMode(document);
    }

    internal static class SettingsFactory
    {
        internal static AssemblySettings Create() => new AssemblySettings();
    }

    internal static class SettingsAccessor
    {
        internal static AssemblySettings Get(AssemblySettings settings) => settings;
    }

    internal static class CollectorFilter
    {
        internal static FilteredElementCollector Apply(FilteredElementCollector collector) => collector.WhereElementIsNotElementType();
    }

    internal static class CollectorIdReader
    {
        internal static ICollection<ElementId> ToElementIds(FilteredElementCollector collector) => collector.ToElementIds();
    }

    internal static class SelectionHelper
    {
        internal static bool TrySelect(ISelectionFilter filter, UIDocument document, bool keepSelection, string prompt, out IEnumerable<Element> elements, IList<Reference> preselected, bool allowEmpty) =>
            ElementIteratorHelper.SelectElements(filter, document, keepSelection, prompt, out elements, preselected, allowEmpty);
    }

    internal static class ElementIdCheck
    {
        internal static bool Evaluate(ElementId id) => ElementQueries.IsValid(id);
    }

    internal static class AssemblyInstanceReader
    {
        internal static ElementId GetLinkedId(AssemblyInstance assembly) => assembly.AssemblyInstanceId;
    }

    internal static class Dialogs
    {
        internal static bool Confirm(string text, string caption) => MessageBoxPresenter.Confirm(text, caption);
    }

    internal static class AssemblyCaster
    {
        internal static AssemblyInstance AsAssemblyInstance(Element element) => element as AssemblyInstance;
    }

    internal static class SingletonHolder092
    {
        internal static ICollection<ElementId> GetMemberIds(AssemblyInstance assembly) => assembly.GetMemberIds();
    }

    internal static class TransactionFactory
    {
        internal static Transaction Create(Document document, string name) => new Transaction(document, name);
    }

    internal static class TransactionRunner
    {
        internal static TransactionStatus Start(Transaction transaction) => transaction.Start();
        internal static TransactionStatus Commit(Transaction transaction) => transaction.Commit();
    }

    internal static class Disposer
    {
        internal static void Dispose(IDisposable disposable) => disposable.Dispose();
    }

    internal static class ViewIsolation
    {
        internal static void Isolate(View view, ICollection<ElementId> ids) => view.IsolateElementsTemporary(ids);
    }

    internal static class ViewModeReset
    {
        internal static void Disable(View view, TemporaryViewMode mode) => view.DisableTemporaryViewMode(mode);
    }

    internal static class ReferenceFactory
    {
        internal static Reference Create(Element element) => new Reference(element);
    }

    internal static class SelectionPicker
    {
        internal static IList<Reference> PickObjects(Selection selection, ObjectType objectType, ISelectionFilter filter, string prompt, IList<Reference> preselected) =>
            selection.PickObjects(objectType, filter, prompt, preselected);
        internal static object Invoke(Selection selection, ObjectType objectType, ISelectionFilter filter, string prompt) => PickObjects(selection, objectType, filter, prompt, null);
    }

    internal static class SelectionAccessor
    {
        internal static Selection Get(UIDocument document) => document.Selection;
    }

    internal static class ReferenceIdReader
    {
        internal static ElementId GetElementId(Reference reference) => reference.ElementId;
    }

    internal static class AssemblyOps
    {
        internal static ICollection<ElementId> Disassemble(AssemblyInstance assembly) => assembly.Disassemble();
    }

    internal static class ElementRelations
    {
        internal static IEnumerable<ElementId> GetIds(IEnumerable<Element> elements) => ElementQueries.GetIds(elements);

        internal static bool IsValidId(ElementId id) => ElementQueries.IsValid(id);

        /// <summary><paramref name="element"/> and, with <paramref name="withNested"/>, the instances nested in it.</summary>
        internal static IEnumerable<Element> GetDependents(Element element, bool withNested) =>
            new[] { element }.Concat(withNested && element is FamilyInstance instance ? instance.GetSubComponentIds().Select(element.Document.GetElement) : Enumerable.Empty<Element>());

        /// <summary>The elements that the connectors of <paramref name="element"/> that <paramref name="predicate"/> takes are connected to.</summary>
        internal static IEnumerable<Element> GetConnected(Element element, Func<Connector, bool> predicate) =>
            ElementQueries.GetConnectors(element).Where(predicate).SelectMany(c => c.AllRefs.Cast<Connector>()).Select(c => c.Owner).Where(o => o.Id != element.Id).Distinct().ToList();
    }

    internal static class ConnectorFilterCache
    {
        internal static Func<Connector, bool> Predicate => connector => connector.ConnectorType == ConnectorType.End || connector.ConnectorType == ConnectorType.Curve;
    }

    internal static class SequenceHelper
    {
        internal static IEnumerable<T> DistinctBy<T, TKey>(IEnumerable<T> source, Func<T, TKey> key) => source.GroupBy(key).Select(g => g.First());
        internal static void ForEach<T>(IEnumerable<T> source, Action<T> action) => source.ForEach(action);
    }

    internal static class ElementListOps
    {
        internal static void AddRange(List<Element> list, IEnumerable<Element> items) => list.AddRange(items);
    }

    internal static class Garlic
    {
        internal static List<Element> Create() => new List<Element>();
    }

    internal static class IdSetFactory
    {
        internal static HashSet<ElementId> Create() => new HashSet<ElementId>();
    }

    internal static class IdSetOps
    {
        internal static bool Contains(HashSet<ElementId> ids, ElementId id) => ids.Contains(id);
    }

    internal static class IdSetAdder
    {
        internal static void Add(HashSet<ElementId> ids, ElementId id) => ids.Add(id);
    }

    internal static class FamilyInstanceCaster
    {
        internal static FamilyInstance AsFamilyInstance(Element element) => element as FamilyInstance;
    }

    internal static class InstanceHolder002
    {
        internal static Element Get(FamilyInstance instance) => instance.SuperComponent;
    }

    internal static class ElementIdHolder
    {
        internal static ElementId Id => ElementId.InvalidElementId;
    }

    internal static class Holder037
    {
        internal static List<AssemblyInstance> Create() => new List<AssemblyInstance>();
    }

    internal static class AssemblyListOps
    {
        internal static void Add(List<AssemblyInstance> list, AssemblyInstance assembly) => list.Add(assembly);
    }

    internal static class AssemblyIdAccessor
    {
        internal static ElementId GetAssemblyId(Element element) => element.AssemblyInstanceId;
    }

    internal static class ElementIdOperator
    {
        internal static bool Apply(ElementId first, ElementId second) => first != second;
    }

    internal static class Token105
    {
        internal static Element GetElement(Document document, ElementId id) => document.GetElement(id);
    }

    internal static class GroupKeyReader
    {
        internal static ElementId GetKey(IGrouping<ElementId, Element> group) => group.Key;
    }

    internal static class AssemblyMembership
    {
        internal static void Apply(AssemblyInstance assembly, ICollection<ElementId> ids) => assembly.SetMemberIds(ids);
    }

    internal static class AssemblyState
    {
        internal static bool IsPinned(AssemblyInstance assembly) => assembly.Pinned;
    }

    internal static class RecordStoreFactory
    {
        internal static RecordStore<AssemblyHistory.Entry> Create() => new RecordStore<AssemblyHistory.Entry>();
    }

    internal static class EntryUserSetter
    {
        internal static void Set(AssemblyHistory.Entry entry, string user) => entry.User = user;
    }

    internal static class EntryIdSetter
    {
        internal static void Set(AssemblyHistory.Entry entry, ElementId id) => entry.AssemblyId = id.IntegerValue;
    }

    internal static class EntryNameSetter
    {
        internal static void Set(AssemblyHistory.Entry entry, string name) => entry.AssemblyName = name;
    }

    internal static class EntryCommandSetter
    {
        internal static void Set(AssemblyHistory.Entry entry, string command) => entry.Command = command;
    }

    internal static class AssemblyNameReader
    {
        internal static string GetName(AssemblyInstance assembly) => assembly.Name;
    }
}
