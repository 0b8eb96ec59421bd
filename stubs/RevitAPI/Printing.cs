// Stand-in for the host's API (Autodesk.Revit.DB printing): a document's print manager with its print range and
// the set of views that it would print, held in the session (as in the host: no change of the model, not
// saved), and the view sheet sets saved under a name, which are elements of the model saved in its file (their
// views as ids: Views="3,5"). The stand-in prints nothing.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;

namespace Autodesk.Revit.DB
{
    /// <summary>Which views a print prints (the host's values).</summary>
    public enum PrintRange
    {
        Current = 0,
        Visible = 1,
        Select = 2
    }

    /// <summary>A set of views.</summary>
    public class ViewSet : ObjectSet<View>
    {
    }

    /// <summary>A set of views and sheets to print.</summary>
    public interface IViewSheetSet
    {
        ViewSet Views { get; set; }
    }

    /// <summary>The document's print settings of the session.</summary>
    public class PrintManager
    {
        private readonly ViewSheetSetting viewSheetSetting;

        internal PrintManager(Document document) { viewSheetSetting = new ViewSheetSetting(document, this); }

        /// <summary>Which views a print prints; setting it needs no transaction (a setting of the session).</summary>
        public PrintRange PrintRange { get; set; } = PrintRange.Current;

        /// <summary>The views that a print of the range Select prints; only while PrintRange is Select, else InvalidOperationException, as in the host.</summary>
        public ViewSheetSetting ViewSheetSetting
        {
            get
            {
                viewSheetSetting.CheckRange();
                return viewSheetSetting;
            }
        }
    }

    /// <summary>The set of views that a print of the range Select prints, and the saving of it under a name.</summary>
    public class ViewSheetSetting
    {
        private readonly Document document;
        private readonly PrintManager printManager;
        private readonly InSessionViewSheetSet inSession = new InSessionViewSheetSet();

        internal ViewSheetSetting(Document document, PrintManager printManager)
        {
            this.document = document;
            this.printManager = printManager;
        }

        /// <summary>The set in use: the session's own, whose views may be set with no transaction.</summary>
        public IViewSheetSet CurrentViewSheetSet => inSession;

        /// <summary>
        /// Saves the current set's views as a ViewSheetSet named <paramref name="newName"/>; needs an open transaction,
        /// PrintRange Select (else InvalidOperationException) and a name that no saved set has (else ArgumentException).
        /// </summary>
        public bool SaveAs(string newName)
        {
            CheckRange();
            if (string.IsNullOrEmpty(newName))
            {
                throw new ArgumentException("The name of a view sheet set cannot be empty.", nameof(newName));
            }
            if (document.Elements.OfType<ViewSheetSet>().Any(s => s.Name == newName))
            {
                throw new ArgumentException($"A view sheet set named {newName} exists already.", nameof(newName));
            }
            document.RequireTransaction();
            var set = new ViewSheetSet { Name = newName };
            set.ViewIds = inSession.Views.Cast<View>().Where(v => v.IsValidObject && v.Document == document).Select(v => v.Id).Distinct().ToList();
            document.AddNew(set);
            return true;
        }

        internal void CheckRange()
        {
            if (printManager.PrintRange != PrintRange.Select)
            {
                throw new InvalidOperationException("The view sheet setting is available only while the print range is Select.");
            }
        }
    }

    /// <summary>The set of views of the session, which is no element: its views change with no transaction.</summary>
    internal class InSessionViewSheetSet : IViewSheetSet
    {
        private List<View> views = new List<View>();

        /// <summary>A new set of the views that are still in their document.</summary>
        public ViewSet Views
        {
            get => ToViewSet(views.Where(v => v.IsValidObject));
            set => views = (value ?? throw new ArgumentNullException(nameof(value))).Cast<View>().ToList();
        }

        internal static ViewSet ToViewSet(IEnumerable<View> views)
        {
            var set = new ViewSet();
            foreach (View view in views)
            {
                set.Insert(view);
            }
            return set;
        }
    }

    /// <summary>A set of views saved under a name, to print.</summary>
    public class ViewSheetSet : Element, IViewSheetSet
    {
        internal ViewSheetSet() { }

        internal List<ElementId> ViewIds { get; set; } = new List<ElementId>();

        /// <summary>A new set of the set's views (a deleted view leaves the set); setting it needs an open transaction.</summary>
        public ViewSet Views
        {
            get => InSessionViewSheetSet.ToViewSet(ViewIds.Select(id => Document?.GetElement(id)).OfType<View>());
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(value));
                }
                List<ElementId> old = ViewIds;
                Document.Changing(() => ViewIds = old);
                ViewIds = value.Cast<View>().Select(v => v.Id).Distinct().ToList();
            }
        }

        /// <summary>Lets go of the set (the host frees its native object); the stand-in holds nothing to free.</summary>
        public void Dispose()
        {
        }

        /// <summary>Reads the ids of the set's views (Views, "3,5").</summary>
        internal override void ReadAttributes(Func<string, string> attribute) =>
            ViewIds = (attribute(nameof(Views)) ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(id => new ElementId(int.Parse(id, CultureInfo.InvariantCulture))).ToList();

        internal override void WriteAttributes(Action<string, object> attribute) =>
            attribute(nameof(Views), string.Join(",", ViewIds.Where(id => Document?.GetElement(id) is View).Select(id => id.IntegerValue)));
    }

    public partial class Document
    {
        private PrintManager printManager;

        /// <summary>The document's print manager: one per document, its settings held in the session.</summary>
        public PrintManager PrintManager => printManager ?? (printManager = new PrintManager(this));
    }
}
