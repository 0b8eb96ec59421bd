// Stand-in for the host's API (Autodesk.Revit.UI): the command and application contracts, the objects
// that the host hands to a command, the open documents and the active one, the active view, the placement
// of family instances, the picks, and the
// ribbon that records what an add-in registers. Ribbon images are System.Drawing images here (the host's
// are WPF image sources).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

namespace Autodesk.Revit.UI
{
    /// <summary>What a command or an application reports back to the host.</summary>
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    /// <summary>A command that the host runs when its button is pressed.</summary>
    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    /// <summary>An add-in's application class, called at the host's start and shutdown.</summary>
    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);

        Result OnShutdown(UIControlledApplication application);
    }

    /// <summary>Tells the host whether a command's button is enabled.</summary>
    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    /// <summary>What the host hands to a command.</summary>
    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application) { Application = application; }

        public UIApplication Application { get; }
    }

    /// <summary>The host's running session, with the documents open in its window.</summary>
    public class UIApplication
    {
        private readonly List<UIDocument> openDocuments = new List<UIDocument>();
        private UIDocument activeUIDocument;

        public UIApplication(Application application)
        {
            Application = application;
            Current = this;
        }

        /// <summary>The host's one session, which external events run in.</summary>
        internal static UIApplication Current { get; private set; }

        public Application Application { get; }

        /// <summary>The document that the window shows, one of the open ones; null when none is open. Setting it opens it in the window.</summary>
        public UIDocument ActiveUIDocument
        {
            get => activeUIDocument;
            set
            {
                if (value != null && !openDocuments.Contains(value))
                {
                    openDocuments.Add(value);
                }
                activeUIDocument = value;
            }
        }

        /// <summary>
        /// Makes the document of the model file <paramref name="fileName"/> the active one: the open document of that
        /// path when there is one, else the file opened; not while a transaction or transaction group is open in
        /// an open document, as the host refuses.
        /// </summary>
        public UIDocument OpenAndActivateDocument(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            if (openDocuments.Any(d => d.Document.HasOpenChanges))
            {
                throw new Exceptions.InvalidOperationException("No document can be opened or activated while a transaction or transaction group is open.");
            }
            string path = System.IO.Path.GetFullPath(fileName);
            UIDocument document = openDocuments.FirstOrDefault(d => string.Equals(d.Document.PathName, path, StringComparison.OrdinalIgnoreCase))
                ?? new UIDocument(Application.OpenDocumentFile(path));
            ActiveUIDocument = document;
            return document;
        }

        /// <summary>Takes a closed document out of the open ones.</summary>
        internal void Forget(Document document) => openDocuments.RemoveAll(d => d.Document == document);

        /// <summary>The host command that the add-in asked to run next, which the host runs when the add-in returns.</summary>
        public RevitCommandId PostedCommand { get; set; }

        public void PostCommand(RevitCommandId commandId) => PostedCommand = commandId;
    }

    /// <summary>A document as the window shows it.</summary>
    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
            Selection = new Selection.Selection(document);
        }

        public Document Document { get; }
        public UIApplication Application => UIApplication.Current;
        public Selection.Selection Selection { get; }

        /// <summary>
        /// Saves the document when it was modified, and closes it (Document.Close); the host refuses to close the
        /// active document, or one with a transaction or transaction group open. Gives true.
        /// </summary>
        public bool SaveAndClose() => Document.Close(true);

        /// <summary>The view that the window shows; setting it opens another view of the document (not while a transaction is open).</summary>
        public View ActiveView
        {
            get => Document.ActiveView;
            set => Document.ActiveView = CheckViewChange(value);
        }

        /// <summary>
        /// Opens another view of the document (not while a transaction is open), as setting ActiveView does: the host
        /// does it once the add-in hands control back, the stand-in at once.
        /// </summary>
        public void RequestViewChange(View view) => Document.ActiveView = CheckViewChange(view);

        private View CheckViewChange(View view)
        {
            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }
            if (view.Document != Document || !view.IsValidObject)
            {
                throw new ArgumentException("The view is not a valid view of the document.", nameof(view));
            }
            if (Document.IsModifiable)
            {
                throw new InvalidOperationException("The active view cannot change while a transaction is open.");
            }
            return view;
        }

        /// <summary>
        /// Lets the user place instances of <paramref name="familySymbol"/>, one at each point that the user gives,
        /// each in its own transaction, on the active view's level, until the user ends the placement: that throws
        /// OperationCanceledException, as the host does, and keeps the instances placed. The points are the queued
        /// ones (the host's --point) when any are queued, else asked for in a dialog. The stand-in has no faces:
        /// every instance stands at its point, hosted on no face, whatever the options' FaceBasedPlacementType.
        /// </summary>
        public void PromptForFamilyInstancePlacement(FamilySymbol familySymbol, PromptForFamilyInstancePlacementOptions options)
        {
            if (Document.IsModifiable)
            {
                throw new InvalidOperationException("The placement opens its own transactions, so it cannot start in an open one.");
            }
            if (familySymbol?.Document != Document)
            {
                throw new ArgumentException("The type is not a type of this document.", nameof(familySymbol));
            }
            bool queued = UI.Selection.Selection.QueuedPoints.Count > 0;
            var level = Document.GetElement(Document.ActiveView?.LevelId) as Level;
            while (true)
            {
                XYZ point = Selection.NextPoint(queued, "Place " + familySymbol.Name);
                if (point == null)
                {
                    throw new OperationCanceledException();
                }
                using (var transaction = new Transaction(Document, "Place " + familySymbol.Name))
                {
                    transaction.Start();
                    familySymbol.Activate();
                    if (level != null)
                    {
                        Document.Create.NewFamilyInstance(point, familySymbol, level, StructuralType.NonStructural);
                    }
                    else
                    {
                        Document.Create.NewFamilyInstance(point, familySymbol, StructuralType.NonStructural);
                    }
                    transaction.Commit();
                }
            }
        }
    }

    /// <summary>How face-based family instances are placed.</summary>
    public enum FaceBasedPlacementType
    {
        Default = 0,
        PlaceOnVerticalFace = 1,
        PlaceOnFace = 2,
        PlaceOnWorkPlane = 3
    }

    /// <summary>The options of PromptForFamilyInstancePlacement.</summary>
    public class PromptForFamilyInstancePlacementOptions
    {
        public FaceBasedPlacementType FaceBasedPlacementType { get; set; } = FaceBasedPlacementType.Default;
    }

    /// <summary>What the host hands to an application at start: the ribbon to add to.</summary>
    public class UIControlledApplication
    {
        private readonly List<string> tabs = new List<string>();
        private readonly List<RibbonPanel> panels = new List<RibbonPanel>();

        /// <summary>The tab that panels go to when none is named.</summary>
        public const string AddInsTab = "Add-Ins";

        public IReadOnlyList<string> RibbonTabs => tabs;
        public IReadOnlyList<RibbonPanel> Panels => panels;

        /// <summary>The dockable panes that the add-ins registered, by id.</summary>
        public IDictionary<DockablePaneId, IDockablePaneProvider> DockablePanes { get; } = new Dictionary<DockablePaneId, IDockablePaneProvider>();

        /// <summary>The titles of the registered panes, by id.</summary>
        public IDictionary<DockablePaneId, string> DockablePaneTitles { get; } = new Dictionary<DockablePaneId, string>();

        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
            if (DockablePanes.ContainsKey(id))
            {
                throw new ArgumentException("A pane with this id is already registered.");
            }
            DockablePanes.Add(id, provider);
            DockablePaneTitles.Add(id, title);
        }

        public void CreateRibbonTab(string tabName)
        {
            if (tabs.Contains(tabName))
            {
                throw new ArgumentException("A tab with this name already exists.");
            }
            tabs.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => AddPanel(AddInsTab, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!tabs.Contains(tabName))
            {
                throw new ArgumentException("There is no tab with this name.");
            }
            return AddPanel(tabName, panelName);
        }

        public List<RibbonPanel> GetRibbonPanels(string tabName) => panels.Where(p => p.TabName == tabName).ToList();

        private RibbonPanel AddPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel(tabName, panelName);
            panels.Add(panel);
            return panel;
        }
    }

    /// <summary>A panel of ribbon buttons.</summary>
    public class RibbonPanel
    {
        private readonly List<RibbonItem> items = new List<RibbonItem>();

        internal RibbonPanel(string tabName, string name)
        {
            TabName = tabName;
            Name = name;
        }

        public string TabName { get; }
        public string Name { get; }
        public IReadOnlyList<RibbonItem> Items => items;

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            var data = (PushButtonData)itemData;
            if (items.Any(i => i.Name == data.Name))
            {
                throw new ArgumentException("An item with this name already exists in the panel.");
            }
            var button = new PushButton(data);
            items.Add(button);
            return button;
        }
    }

    /// <summary>What describes a ribbon item before it is added.</summary>
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name) { Name = name; }

        public string Name { get; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
    }

    /// <summary>What describes a push button: the command class it runs and how it looks.</summary>
    public class PushButtonData : RibbonItemData
    {
        public PushButtonData(string name, string text, string assemblyName, string className) : base(name)
        {
            Text = text;
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string Text { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        internal ContextualHelp Help { get; private set; }

        public void SetContextualHelp(ContextualHelp help) => Help = help;
    }

    /// <summary>A ribbon item.</summary>
    public abstract class RibbonItem
    {
        protected RibbonItem(string name) { Name = name; }

        public string Name { get; }
        public bool Enabled { get; set; } = true;
        public bool Visible { get; set; } = true;
    }

    /// <summary>A button on a ribbon panel that runs an external command.</summary>
    public class PushButton : RibbonItem
    {
        internal PushButton(PushButtonData data) : base(data.Name)
        {
            ItemText = data.Text;
            ToolTip = data.ToolTip;
            LongDescription = data.LongDescription;
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
            AvailabilityClassName = data.AvailabilityClassName;
            Image = data.Image;
            LargeImage = data.LargeImage;
            HelpPath = data.Help?.HelpPath;
        }

        public string ItemText { get; set; }
        public string ToolTip { get; set; }
        public string LongDescription { get; set; }
        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
        public Image Image { get; set; }
        public Image LargeImage { get; set; }
        public string HelpPath { get; }
    }

    /// <summary>The kind of help a button links to.</summary>
    public enum ContextualHelpType
    {
        Url,
        ChmFile,
        ContextId
    }

    /// <summary>The help that a button opens on F1.</summary>
    public class ContextualHelp
    {
        public ContextualHelp(ContextualHelpType helpType, string helpPath)
        {
            HelpType = helpType;
            HelpPath = helpPath;
        }

        public ContextualHelpType HelpType { get; }
        public string HelpPath { get; }
    }
}

namespace Autodesk.Revit.UI.Selection
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Autodesk.Revit.DB;
    using OperationCanceledException = Autodesk.Revit.Exceptions.OperationCanceledException;

    /// <summary>What a picked point snaps to (the stand-in's points snap to nothing).</summary>
    [System.Flags]
    public enum ObjectSnapTypes
    {
        None = 0
    }

    /// <summary>What a pick takes.</summary>
    public enum ObjectType
    {
        Nothing,
        Element,
        PointOnElement,
        Edge,
        Face,
        LinkedElement
    }

    /// <summary>Decides which elements a pick may take.</summary>
    public interface ISelectionFilter
    {
        /// <summary>Whether the pick may take the element.</summary>
        bool AllowElement(Element elem);

        /// <summary>Whether the pick may take the reference at the position (asked for picks of other than whole elements).</summary>
        bool AllowReference(Reference reference, XYZ position);
    }

    /// <summary>
    /// The selected elements of a document's window, and the picks that the user makes there: a pick takes
    /// the next queued answer (the host's --pick), less the ids that name no element or that the pick's filter
    /// refuses; else shows a small dialog of the elements that the filter allows, to choose from.
    /// </summary>
    public class Selection
    {
        private readonly Document document;
        private List<ElementId> selected = new List<ElementId>();

        internal Selection(Document document) { this.document = document; }

        /// <summary>The answers that the next picks take, in order, before any dialog is shown (the host's --pick).</summary>
        public static Queue<ElementId[]> QueuedPicks { get; } = new Queue<ElementId[]>();

        /// <summary>The points that the next placements take, in order, before any dialog is shown (the host's --point).</summary>
        public static Queue<XYZ> QueuedPoints { get; } = new Queue<XYZ>();

        public ICollection<ElementId> GetElementIds() => selected.ToList();

        public void SetElementIds(ICollection<ElementId> ids) => selected = ids.ToList();

        /// <summary>Asks for one element; Cancel throws OperationCanceledException.</summary>
        public Reference PickObject(ObjectType objectType, string statusPrompt) => PickObject(objectType, null, statusPrompt);

        /// <summary>
        /// Asks for one element that <paramref name="selectionFilter"/> allows; Cancel, or a queued answer with no
        /// such element, throws OperationCanceledException.
        /// </summary>
        public Reference PickObject(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            new Reference(document.GetElement(Pick(statusPrompt, e => Allows(selectionFilter, objectType, e), false, new ElementId[0])[0]));

        /// <summary>Asks for elements that <paramref name="selectionFilter"/> allows, none or more; Cancel throws OperationCanceledException.</summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt) =>
            PickObjects(objectType, selectionFilter, statusPrompt, null);

        /// <summary>
        /// Asks for elements that <paramref name="selectionFilter"/> allows, none or more, starting from the ones of
        /// <paramref name="pPreSelected"/>; Cancel throws OperationCanceledException. A queued answer is the whole
        /// answer, whatever was preselected.
        /// </summary>
        public IList<Reference> PickObjects(ObjectType objectType, ISelectionFilter selectionFilter, string statusPrompt, IList<Reference> pPreSelected)
        {
            ElementId[] preselected = pPreSelected?.Select(r => r.ElementId).ToArray() ?? new ElementId[0];
            return Pick(statusPrompt, e => Allows(selectionFilter, objectType, e), true, preselected).Select(id => new Reference(document.GetElement(id))).ToList();
        }

        /// <summary>Asks for a point on the active view's work plane: the next queued point (the host's --point), else a dialog; Cancel throws OperationCanceledException.</summary>
        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt) =>
            NextPoint(QueuedPoints.Count > 0, statusPrompt) ?? throw new OperationCanceledException();

        /// <summary>
        /// The next point of a placement: in <paramref name="queued"/> mode the next queued point, null when none is
        /// left; else the point that a dialog asks for, null when it is cancelled.
        /// </summary>
        internal XYZ NextPoint(bool queued, string prompt)
        {
            if (queued)
            {
                return QueuedPoints.Count > 0 ? QueuedPoints.Dequeue() : null;
            }
            return AskPoint(prompt);
        }

        /// <summary>Asks for a point, written "X, Y, Z" in feet; null when the dialog is cancelled.</summary>
        private static XYZ AskPoint(string prompt)
        {
            using (var form = new Form { Text = prompt, Width = 360, Height = 140, StartPosition = FormStartPosition.CenterParent })
            {
                var label = new Label { Text = "Point X, Y, Z (feet); Cancel ends", Dock = DockStyle.Top };
                var text = new TextBox { Text = "0, 0, 0", Dock = DockStyle.Top };
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
                form.Controls.AddRange(new Control[] { text, label, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                while (form.ShowDialog() == DialogResult.OK)
                {
                    double[] c = text.Text.Split(',').Select(v => double.TryParse(v.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : double.NaN).ToArray();
                    if (c.Length == 3 && !c.Any(double.IsNaN))
                    {
                        return new XYZ(c[0], c[1], c[2]);
                    }
                    MessageBox.Show("Write the point as three numbers: X, Y, Z.", prompt);
                }
                return null;
            }
        }

        /// <summary>
        /// Whether a pick may take the element: whether the filter (none allows all) allows it, and, for a pick of
        /// other than whole elements, its reference at its location (the stand-in has no faces or edges to pick).
        /// </summary>
        private static bool Allows(ISelectionFilter filter, ObjectType objectType, Element element)
        {
            if (filter == null)
            {
                return true;
            }
            if (!filter.AllowElement(element))
            {
                return false;
            }
            return objectType == ObjectType.Element || filter.AllowReference(new Reference(element) { GlobalPoint = Position(element) }, Position(element));
        }

        /// <summary>Where a pick meets the element: its point, the middle of its curve, else the origin.</summary>
        private static XYZ Position(Element element)
        {
            if (element.Location is LocationPoint point)
            {
                return point.Point;
            }
            if (element.Location is LocationCurve curve)
            {
                return (curve.Curve.GetEndPoint(0) + curve.Curve.GetEndPoint(1)) * 0.5;
            }
            return XYZ.Zero;
        }

        /// <summary>
        /// The ids that a pick takes: the next queued answer, less the ids that name no element or that
        /// <paramref name="allows"/> refuses; else the ones chosen in a dialog of the elements that it allows, one or,
        /// with <paramref name="many"/>, none or more, starting with the <paramref name="preselected"/> ones chosen.
        /// Cancel, or no element for a pick of one, throws OperationCanceledException.
        /// </summary>
        private ElementId[] Pick(string prompt, Func<Element, bool> allows, bool many, ICollection<ElementId> preselected)
        {
            ElementId[] picked;
            if (QueuedPicks.Count > 0)
            {
                picked = QueuedPicks.Dequeue().Where(id => document.GetElement(id) is Element e && allows(e)).ToArray();
            }
            else
            {
                Element[] choices = document.Elements.Where(allows).ToArray();
                using (var form = new Form { Text = prompt, Width = 420, Height = 320, StartPosition = FormStartPosition.CenterParent })
                {
                    var list = new ListBox { Dock = DockStyle.Fill, SelectionMode = many ? SelectionMode.MultiExtended : SelectionMode.One };
                    list.Items.AddRange(choices.Select(e => (object)(e.Id + "  " + e.Category?.Name + "  " + e.Name)).ToArray());
                    var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                    var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
                    form.Controls.AddRange(new Control[] { list, ok, cancel });
                    form.AcceptButton = ok;
                    form.CancelButton = cancel;
                    form.Load += (s, e) =>
                    {
                        for (int i = 0; i < choices.Length; i++)
                        {
                            list.SetSelected(i, many && preselected.Contains(choices[i].Id));
                        }
                    };
                    if (form.ShowDialog() != DialogResult.OK)
                    {
                        throw new OperationCanceledException();
                    }
                    picked = list.SelectedIndices.Cast<int>().Select(i => choices[i].Id).ToArray();
                }
            }
            if (!many && picked.Length == 0)
            {
                throw new OperationCanceledException();
            }
            return many ? picked : picked.Take(1).ToArray();
        }
    }
}
