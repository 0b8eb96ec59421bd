// Stand-in for the host's API (Autodesk.Revit.DB documents, transactions and transaction groups): a model
// held in memory, read from and saved to the stand-in's own XML model file (ModelXml), not the host's file format;
// whether it changed since it was opened or saved; its closing; and the collectors of its elements.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Exceptions;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB
{
    /// <summary>An open model.</summary>
    public partial class Document
    {
        private readonly Dictionary<ElementId, Element> elements = new Dictionary<ElementId, Element>();
        private readonly Dictionary<string, Category> categories = new Dictionary<string, Category>();
        private readonly Stack<Stack<Action>> groups = new Stack<Stack<Action>>();
        private Stack<Action> undo;

        internal Document(Application application, string pathName)
        {
            Application = application;
            PathName = pathName;
            Create = new Creation.Document(this);
        }

        public Application Application { get; }

        /// <summary>Creates new elements in this document.</summary>
        public Creation.Document Create { get; }

        public string PathName { get; private set; }
        public string Title => System.IO.Path.GetFileNameWithoutExtension(PathName);
        public bool IsModifiable => undo != null;

        /// <summary>
        /// Whether a committed transaction changed the document since it was opened or last saved (a transaction
        /// group rolled back afterwards takes that back); Save and SaveAs clear it.
        /// </summary>
        public bool IsModified { get; internal set; }

        /// <summary>Whether a transaction or a transaction group is open.</summary>
        internal bool HasOpenChanges => undo != null || groups.Count > 0;

        /// <summary>The view that the window shows: the model file's ActiveView, else its first view.</summary>
        public View ActiveView { get; internal set; }

        internal IEnumerable<Element> Elements => elements.Values.OrderBy(e => e.Id.IntegerValue);

        public Element GetElement(ElementId id) => id != null && elements.TryGetValue(id, out Element element) ? element : null;

        /// <summary>The element that <paramref name="reference"/> refers to.</summary>
        public Element GetElement(Reference reference) => GetElement(reference?.ElementId);

        /// <summary>Writes the model to its file; not while a transaction or a transaction group is open.</summary>
        public void Save() => Write(PathName);

        /// <summary>Writes the model to another file, overwriting one that is there, and that file becomes its file.</summary>
        public void SaveAs(string path) => SaveAs(path, new SaveAsOptions { OverwriteExistingFile = true });

        /// <summary>
        /// Writes the model to another file, which becomes its file (PathName); not while a transaction or a
        /// transaction group is open. A file that is there already is overwritten only when
        /// <paramref name="options"/> say so; else InvalidOperationException, as the host refuses.
        /// </summary>
        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (string.IsNullOrEmpty(filepath) || options == null)
            {
                throw new ArgumentNullException(options == null ? nameof(options) : nameof(filepath));
            }
            if (System.IO.File.Exists(filepath) && !options.OverwriteExistingFile)
            {
                throw new InvalidOperationException($"The file {filepath} exists already, and the options do not overwrite it.");
            }
            Write(filepath);
            PathName = System.IO.Path.GetFullPath(filepath);
        }

        /// <summary>
        /// Closes the document, saving it first when <paramref name="saveModified"/> and it was modified; not while a
        /// transaction or transaction group is open, nor when it is the window's active document (the host refuses
        /// both). Gives true.
        /// </summary>
        public bool Close(bool saveModified)
        {
            UI.UIApplication application = UI.UIApplication.Current;
            if (application?.ActiveUIDocument?.Document == this)
            {
                throw new InvalidOperationException("The active document cannot be closed.");
            }
            if (HasOpenChanges)
            {
                throw new InvalidOperationException("The document cannot be closed while a transaction or transaction group is open.");
            }
            if (saveModified && IsModified)
            {
                Save();
            }
            application?.Forget(this);
            return true;
        }

        private void Write(string path)
        {
            if (HasOpenChanges)
            {
                throw new InvalidOperationException("The document cannot be saved while a transaction or transaction group is open.");
            }
            ModelXml.Save(this, path);
            IsModified = false;
        }

        internal Category GetCategory(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            if (!categories.TryGetValue(name, out Category category))
            {
                categories[name] = category = new Category(new ElementId(BuiltInCategories.IdOf(name) ?? -2000000 - categories.Count), name);
            }
            return category;
        }

        /// <summary>
        /// Deletes the element and the elements that depend on it (a family's types, a type's instances, an
        /// instance's nested instances, a host's hosted instances, a view's own elements, an assembly's members); a
        /// deleted member leaves its assembly, and an assembly left with no member is deleted too; a deleted element's
        /// connectors are disconnected. Gives the ids of all that were deleted.
        /// </summary>
        public ICollection<ElementId> Delete(ElementId elementId)
        {
            var deleted = new List<ElementId>();
            Element element = GetElement(elementId);
            if (element == null)
            {
                throw new ArgumentException("The element does not exist in the document.", nameof(elementId));
            }
            RequireTransaction();
            Remove(element, deleted);
            return deleted;
        }

        private void Remove(Element element, List<ElementId> deleted)
        {
            foreach (Element dependent in elements.Values.Where(e => element.Owns(e) || element.Hosts(e)).ToList())
            {
                Remove(dependent, deleted);
            }
            if (GetElement(element.Id) != element)
            {
                // Gone already with a dependent: an assembly goes with its last member.
                return;
            }
            Changing(() => elements[element.Id] = element);
            elements.Remove(element.Id);
            deleted.Add(element.Id);
            Disconnect(element);
            LeaveAssembly(element, deleted);
        }

        internal void Add(Element element)
        {
            element.Document = this;
            elements[element.Id] = element;
        }

        /// <summary>Adds an element made by a change: it takes the next free id, and a rollback takes it out again.</summary>
        internal void AddNew(Element element)
        {
            element.Id = new ElementId(elements.Keys.Select(id => id.IntegerValue).DefaultIfEmpty(0).Max() + 1);
            Changing(() => elements.Remove(element.Id));
            Add(element);
        }

        /// <summary>
        /// Brings the model up to date after changes; needs an open transaction, as in the host. The stand-in has
        /// nothing to regenerate: it keeps no derived geometry, and every change is complete when it is made.
        /// </summary>
        public void Regenerate() => RequireTransaction();

        /// <summary>Refuses a change outside a transaction.</summary>
        internal void RequireTransaction()
        {
            if (undo == null)
            {
                throw new ModificationOutsideTransactionException();
            }
        }

        /// <summary>Called before every change: refuses it outside a transaction, and records how to undo it.</summary>
        internal void Changing(Action undoChange)
        {
            RequireTransaction();
            undo.Push(undoChange);
        }

        internal void BeginChanges() => undo = new Stack<Action>();

        /// <summary>Ends the open transaction: a kept one joins the open transaction group, if any, which may still roll it back.</summary>
        internal void EndChanges(bool keep)
        {
            Stack<Action> changes = undo;
            undo = null;
            if (keep && changes.Count > 0)
            {
                bool wasModified = IsModified;
                changes.Push(() => IsModified = wasModified);
                IsModified = true;
            }
            End(changes, keep);
        }

        /// <summary>Opens a transaction group, which gathers the transactions committed while it is open.</summary>
        internal Stack<Action> BeginGroup()
        {
            if (IsModifiable)
            {
                throw new InvalidOperationException("A transaction group cannot start while a transaction is open.");
            }
            var group = new Stack<Action>();
            groups.Push(group);
            return group;
        }

        /// <summary>Ends the innermost transaction group: kept, its changes join the group around it, if any.</summary>
        internal void EndGroup(Stack<Action> group, bool keep)
        {
            if (IsModifiable || groups.Peek() != group)
            {
                throw new InvalidOperationException("A transaction or an inner transaction group is still open.");
            }
            End(groups.Pop(), keep);
        }

        private void End(Stack<Action> changes, bool keep)
        {
            if (keep)
            {
                if (groups.Count > 0)
                {
                    groups.Peek().Push(() => Undo(changes));
                }
                return;
            }
            Undo(changes);
        }

        private static void Undo(Stack<Action> changes)
        {
            while (changes.Count > 0)
            {
                changes.Pop()();
            }
        }
    }

    /// <summary>The state of a transaction.</summary>
    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        RolledBack,
        Committed,
        Error
    }

    /// <summary>A named set of changes to a document, committed or rolled back as one.</summary>
    public class Transaction : IDisposable
    {
        private readonly Document document;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public Transaction(Document document, string name)
        {
            this.document = document;
            Name = name;
        }

        public string Name { get; }

        public string GetName() => Name;

        public bool HasStarted() => status == TransactionStatus.Started;

        public TransactionStatus GetStatus() => status;

        public TransactionStatus Start()
        {
            if (document.IsModifiable)
            {
                throw new InvalidOperationException("Another transaction is already open.");
            }
            document.BeginChanges();
            return status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(true, TransactionStatus.Committed);

        public TransactionStatus RollBack() => End(false, TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (HasStarted())
            {
                RollBack();
            }
        }

        private TransactionStatus End(bool keep, TransactionStatus result)
        {
            if (!HasStarted())
            {
                throw new InvalidOperationException("The transaction has not been started.");
            }
            document.EndChanges(keep);
            return status = result;
        }
    }

    /// <summary>
    /// A set of transactions that are kept or rolled back together: RollBack (or Dispose before the group
    /// ends) undoes every transaction committed inside it.
    /// </summary>
    public class TransactionGroup : IDisposable
    {
        private readonly Document document;
        private readonly string name;
        private Stack<Action> changes;
        private TransactionStatus status = TransactionStatus.Uninitialized;

        public TransactionGroup(Document document, string name)
        {
            this.document = document;
            this.name = name;
        }

        public string GetName() => name;

        public bool HasStarted() => status == TransactionStatus.Started;

        public TransactionStatus GetStatus() => status;

        public TransactionStatus Start()
        {
            if (status != TransactionStatus.Uninitialized)
            {
                throw new InvalidOperationException("The transaction group has already been started.");
            }
            changes = document.BeginGroup();
            return status = TransactionStatus.Started;
        }

        /// <summary>Keeps the group's transactions.</summary>
        public TransactionStatus Commit() => End(true, TransactionStatus.Committed);

        /// <summary>Keeps the group's transactions, merged into one (the host's undo list shows one entry).</summary>
        public TransactionStatus Assimilate() => End(true, TransactionStatus.Committed);

        /// <summary>Undoes every transaction committed in the group.</summary>
        public TransactionStatus RollBack() => End(false, TransactionStatus.RolledBack);

        public void Dispose()
        {
            if (HasStarted())
            {
                RollBack();
            }
        }

        private TransactionStatus End(bool keep, TransactionStatus result)
        {
            if (!HasStarted())
            {
                throw new InvalidOperationException("The transaction group has not been started.");
            }
            document.EndGroup(changes, keep);
            return status = result;
        }
    }

    /// <summary>Finds the elements of a document that pass its filters.</summary>
    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document) { elements = document.Elements; }

        /// <summary>
        /// Collects the elements that the view <paramref name="viewId"/> shows (View.Shows): the model elements on
        /// the plan's level, or all of them in a view of no level; the view's own elements; none of the elements
        /// that the view hides temporarily.
        /// </summary>
        public FilteredElementCollector(Document document, ElementId viewId)
        {
            if (!(document.GetElement(viewId) is View view))
            {
                throw new ArgumentException("The id is not the id of a view of the document.", nameof(viewId));
            }
            elements = document.Elements.Where(view.Shows).ToList();
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType).ToList();
            return this;
        }

        /// <summary>Keeps the elements that are not element types (in the stand-in, the family types).</summary>
        public FilteredElementCollector WhereElementIsNotElementType()
        {
            elements = elements.Where(e => !e.IsElementType).ToList();
            return this;
        }

        /// <summary>Keeps the elements that are element types.</summary>
        public FilteredElementCollector WhereElementIsElementType()
        {
            elements = elements.Where(e => e.IsElementType).ToList();
            return this;
        }

        /// <summary>Keeps the elements of the category <paramref name="categoryId"/>.</summary>
        public FilteredElementCollector OfCategoryId(ElementId categoryId)
        {
            elements = elements.Where(e => e.Category != null && e.Category.Id == categoryId).ToList();
            return this;
        }

        public IList<Element> ToElements() => elements.ToList();

        /// <summary>The first element that passes the filters; null when none does.</summary>
        public Element FirstElement() => elements.FirstOrDefault();

        public ICollection<ElementId> ToElementIds() => elements.Select(e => e.Id).ToList();

        public IEnumerator<Element> GetEnumerator() => elements.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>A filter of the elements of a category.</summary>
    public class ElementCategoryFilter
    {
        public ElementCategoryFilter(BuiltInCategory category) { CategoryId = new ElementId((int)category); }

        public ElementId CategoryId { get; }
    }

    /// <summary>A filter of the elements of a class.</summary>
    public class ElementClassFilter
    {
        public ElementClassFilter(Type type) { ElementClass = type; }

        public Type ElementClass { get; }
    }

    /// <summary>The options of copying elements between documents.</summary>
    public class CopyPasteOptions
    {
    }

    /// <summary>The options of Document.SaveAs.</summary>
    public class SaveAsOptions
    {
        /// <summary>Whether SaveAs overwrites a file that is there already; false by default, as in the host.</summary>
        public bool OverwriteExistingFile { get; set; }
    }

    /// <summary>A set of the host's objects.</summary>
    public abstract class ObjectSet<T> : IEnumerable
    {
        private readonly List<T> items = new List<T>();

        public int Size => items.Count;
        public bool IsEmpty => items.Count == 0;

        public bool Insert(T item)
        {
            items.Add(item);
            return true;
        }

        /// <summary>Whether the set holds <paramref name="item"/>.</summary>
        public bool Contains(T item) => items.Contains(item);

        public IEnumerator GetEnumerator() => items.GetEnumerator();
    }

    /// <summary>A set of categories.</summary>
    public class CategorySet : ObjectSet<Category>
    {
    }

    /// <summary>A set of elements.</summary>
    public class ElementSet : ObjectSet<Element>
    {
    }
}

namespace Autodesk.Revit.Exceptions
{
    /// <summary>The host refused an operation that the state of the object or the session does not allow.</summary>
    public class InvalidOperationException : System.InvalidOperationException
    {
        public InvalidOperationException(string message) : base(message) { }
    }

    /// <summary>The host refused an argument (as the host's own exception, which the stand-in derives from the system's).</summary>
    public class ArgumentException : System.ArgumentException
    {
        public ArgumentException(string message) : base(message) { }

        public ArgumentException(string message, string paramName) : base(message, paramName) { }
    }

    /// <summary>A change was tried with no transaction open.</summary>
    public class ModificationOutsideTransactionException : InvalidOperationException
    {
        public ModificationOutsideTransactionException() : base("Attempt to modify the model outside of transaction.") { }
    }

    /// <summary>The user cancelled a pick.</summary>
    public class OperationCanceledException : System.OperationCanceledException
    {
        public OperationCanceledException() : base("The user aborted the pick operation.") { }
    }
}

namespace Autodesk.Revit.ApplicationServices
{
    using Autodesk.Revit.DB;

    /// <summary>The host's application: it opens model files.</summary>
    public class Application
    {
        /// <summary>The smallest angle that the host tells apart, in radians (0.1 degree).</summary>
        public double AngleTolerance => System.Math.PI / 1800;

        /// <summary>Creates the application's objects (bindings).</summary>
        public Autodesk.Revit.Creation.Application Create { get; } = new Autodesk.Revit.Creation.Application();

        /// <summary>Opens a model file of the stand-in's XML format.</summary>
        public Document OpenDocumentFile(string fileName) => ModelXml.Load(this, fileName);
    }
}
