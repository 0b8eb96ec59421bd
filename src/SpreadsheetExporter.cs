using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>The file formats that a workbook is saved in.</summary>
    internal enum SaveFormat
    {
        Xlsx
    }

    /// <summary>Exports a table to a spreadsheet file that the user names.</summary>
    internal static class SpreadsheetExporter
    {
        /// <summary>
        /// Asks where to save <paramref name="fileName"/>; gives the file, a workbook for it and the workbook's sheet to fill.
        /// False when the user cancels.
        /// </summary>
        internal static bool TryCreate(IWin32Window owner, string fileName, out string exportFile, out Workbook workbook, out Worksheet sheet)
        {
            exportFile = null;
            workbook = null;
            sheet = null;
            using (var dialog = new XtraSaveFileDialog { FileName = fileName, Filter = "Excel (*.xlsx)|*.xlsx" })
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                exportFile = dialog.FileName;
            }
            workbook = new Workbook(exportFile);
            sheet = workbook.Worksheet;
            return true;
        }

        /// <summary>Ends the export of <paramref name="workbook"/>; opens <paramref name="exportFile"/> when asked and the system can.</summary>
        internal static void Complete(string exportFile, Workbook workbook, bool open)
        {
            if (!open || !File.Exists(exportFile))
            {
                return;
            }
            try
            {
                Process.Start(new ProcessStartInfo(exportFile) { UseShellExecute = true });
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // No program opens the file here; it is saved all the same.
            }
        }
    }

    /// <summary>A workbook of one sheet, saved as an Office Open XML spreadsheet.</summary>
    internal class Workbook
    {
        internal Workbook(string fileName)
        {
            FileName = fileName;
        }

        internal string FileName { get; }

        internal Worksheet Worksheet { get; } = new Worksheet();

        /// <summary>Writes the workbook to <paramref name="path"/>; <paramref name="password"/> is not supported and must be empty.</summary>
        internal void Save(string path, SaveFormat format, string password)
        {
            if (!string.IsNullOrEmpty(password))
            {
                throw new NotSupportedException(nameof(password));
            }
            using (var archive = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            {
                Write(archive, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Write(archive, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Write(archive, "xl/workbook.xml", "<workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"" + Escape(Worksheet.Name ?? "Sheet1") + "\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Write(archive, "xl/_rels/workbook.xml.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                var rows = new StringBuilder();
                foreach (IGrouping<int, KeyValuePair<(int Row, int Column), Cell>> row in Worksheet.Cells.All.OrderBy(c => c.Key.Row).ThenBy(c => c.Key.Column).GroupBy(c => c.Key.Row))
                {
                    rows.Append("<row r=\"").Append(row.Key + 1).Append("\">");
                    foreach (KeyValuePair<(int Row, int Column), Cell> cell in row)
                    {
                        rows.Append("<c r=\"").Append(ColumnName(cell.Key.Column)).Append(row.Key + 1).Append("\" t=\"inlineStr\"><is><t>").Append(Escape(Convert.ToString(cell.Value.Value))).Append("</t></is></c>");
                    }
                    rows.Append("</row>");
                }
                Write(archive, "xl/worksheets/sheet1.xml", "<worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>" + rows + "</sheetData></worksheet>");
            }
        }

        private static void Write(ZipArchive archive, string name, string xml)
        {
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
            }
        }

        private static string Escape(string text) => SecurityElement.Escape(text ?? "");

        /// <summary>The spreadsheet's name of the column at <paramref name="index"/> (from 0): A, B, ..., Z, AA, ...</summary>
        private static string ColumnName(int index) => (index >= 26 ? ColumnName(index / 26 - 1) : "") + (char)('A' + index % 26);
    }

    /// <summary>A sheet: its name and its cells.</summary>
    internal class Worksheet
    {
        internal string Name { get; set; }

        internal Cells Cells { get; } = new Cells();
    }

    /// <summary>The cells of a sheet, by row and column from 0.</summary>
    internal class Cells
    {
        private readonly Dictionary<(int Row, int Column), Cell> cells = new Dictionary<(int Row, int Column), Cell>();

        internal Cell this[int row, int column] => cells.TryGetValue((row, column), out Cell cell) ? cell : cells[(row, column)] = new Cell();

        internal IEnumerable<KeyValuePair<(int Row, int Column), Cell>> All => cells;
    }

    /// <summary>A cell of a sheet.</summary>
    internal class Cell
    {
        internal object Value { get; private set; }

        internal void PutValue(object value) => Value = value;
    }
}
