using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal class ParameterSheetGenerator : SheetGeneratorBase
    {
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
    }
}
