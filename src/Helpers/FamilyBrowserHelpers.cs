// Small helpers of the family browser.
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using alleBex.Core.Revit.FamilyBrowser;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Tile;

namespace alleBex
{
    internal static class RememberedDataReader
    {
        /// <summary>
        /// Parses the remembered browser state from the JSON file at RememberedDataJSONPath.
        /// </summary>
        internal static FamilyBrowserRememberedData GetRememberedData(DocumentContext document) => Revit.FamilyBrowser.RememberedDataFromJSON(Revit.FamilyBrowser.RememberedDataJSONPath);
    }

    internal static class FamilyInstancePlacement
    {
        /// <summary>Lets the user place <paramref name="symbol"/> in <paramref name="target"/> until Esc.</summary>
        internal static void Place(UIDocument target, FamilySymbol symbol)
        {
            try
            {
                // Revit keeps placing instances until the user presses Esc, which ends the call
                // with Revit's OperationCanceledException (this file imports
                // Autodesk.Revit.Exceptions, not System); catching it lets the normal finish
                // return quietly, while any other exception still propagates.
                target.PromptForFamilyInstancePlacement(symbol, new PromptForFamilyInstancePlacementOptions());
            }
            catch (OperationCanceledException)
            {
            }
        }
    }

    internal static class LibraryFolderHandler
    {
        /// <summary>
        /// An existing folder is opened as it is; any other path opens its parent folder, so
        /// Lib\Pipes\valve.rfa opens Lib\Pipes, and the file itself needn't exist.
        /// </summary>
        internal static void Open(string path) => Process.Start(Directory.Exists(path) ? path : Path.GetDirectoryName(path));
    }
}
