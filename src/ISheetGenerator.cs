using System.Collections.Generic;
using Autodesk.Revit.DB;
using Talnelia.Util.Logging;

namespace alleBex
{
    /// <summary>Makes a sheet with its views: the document and name are given first, then whether it can, then the sheet.</summary>
    internal interface ISheetGenerator
    {
        void SetSheetData(Document document, string sheetName, Logger log);

        bool CanGenerateSheets();

        ViewSheet GenerateNewSheet(string name, string number, IEnumerable<ElementId> viewIds);
    }
}
