using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using Talnelia.Util.Logging;

namespace alleBex
{
    internal class ParameterSheetGenerator : SheetGeneratorBase, ISheetGenerator
    {
        private Document document;
        private string sheetName;
        private Logger log;
        private readonly string name = ResourceStrings.GetString(24207);

        public ParameterSheetGenerator(string prefix, string titleBlock, bool generateSheets, bool openSheets) : 
            base(prefix, titleBlock, generateSheets, openSheets) { }

        protected override string Name => name;

        /// <summary>
        /// Yields the sheet number of every sheet in the document. CreateSheets treats a match as a clash.
        /// </summary>
        public override IEnumerable<string> GetNumbersFromDocument(Document doc)
        {
            return new FilteredElementCollector(doc)
                .OfClass(typeof(ViewSheet))
                .Select(x => ((ViewSheet)x).SheetNumber);
        }

        /// <summary>The document and the name of the next sheet, and the log of its making.</summary>
        public void SetSheetData(Document document, string sheetName, Logger log)
        {
            this.document = document;
            this.sheetName = sheetName;
            this.log = log;
        }

        /// <summary>Whether a sheet can be made: a document and a name were given.</summary>
        public bool CanGenerateSheets() => document != null && !string.IsNullOrEmpty(sheetName);

        /// <summary>
        /// Makes the sheet <paramref name="number"/>, or takes it with its old views removed, names it
        /// <paramref name="name"/> and places <paramref name="viewIds"/> on it, side by side, schedules as schedule
        /// instances; in a transaction of its own.
        /// </summary>
        public ViewSheet GenerateNewSheet(string name, string number, IEnumerable<ElementId> viewIds)
        {
            ViewSheet sheet = null;
            ElementQueries.RunInTransaction(document, "Sheet " + number, () =>
            {
                sheet = new FilteredElementCollector(document).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().FirstOrDefault(s => s.SheetNumber == number);
                if (sheet == null)
                {
                    sheet = ViewSheet.Create(document, SheetWriter.FindTitleBlock(document, TitleBlock)?.Id ?? ElementId.InvalidElementId);
                }
                foreach (ElementId placed in new FilteredElementCollector(document).Where(e => (e is Viewport || e is ScheduleSheetInstance) && e.OwnerViewId == sheet.Id).Select(e => e.Id).ToList())
                {
                    document.Delete(placed);
                }
                SheetWriter.Rename(sheet, number);
                sheet.Name = name;
                double x = 0.2;
                foreach (ElementId viewId in viewIds)
                {
                    if (document.GetElement(viewId) is ViewSchedule)
                    {
                        ScheduleSheetInstance.Create(document, sheet.Id, viewId, new XYZ(x, 0.5, 0));
                    }
                    else if (Viewport.CanAddViewToSheet(document, sheet.Id, viewId))
                    {
                        Viewport.Create(document, sheet.Id, viewId, new XYZ(x, 0.3, 0));
                    }
                    log?.Debug(number + ": " + document.GetElement(viewId).Name);
                    x += 0.25;
                }
            });
            return sheet;
        }
    }
}
