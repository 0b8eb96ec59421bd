/*
 * Event handlers for a grid form that edits survey points. They block edits on locked or existing
 * points, decide whether the form may close, export the selected rows to a spreadsheet, and offer
 * value and parameter-name input. Several actions go through ApplyToMatchingRows. That method
 * gathers the selected points, warns and stops when there are none, checks a predicate against the
 * whole set, applies an action to each point and then refreshes the grid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace alleBex
{
    internal partial class ElementGridForm : SelectionFilterFormBase
    {
        /// <summary>
        /// Cancels the pending edit when the focused point is locked, or when it is an existing
        /// point and the focused column is name, value or unit. A non-point row leaves Cancel as it
        /// was, and this handler never sets Cancel back to false.
        /// </summary>
        private void ValidateSelection(object sender, CancelEventArgs e)
        {
            var point = gridView.GetFocusedRow() as SurveyPoint;
            if (point == null)
            {
                return;
            }

            if (point.Status.IsLocked)
            {
                e.Cancel = true;
            }

            if (point.IsExisting)
            {
                var focusedColumn = gridView.FocusedColumn;
                var lockedColumns = new[]
                {
                        nameColumn
                    , valueColumn
                    , unitColumn
                };
                if (lockedColumns.Contains(focusedColumn))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// OK closes only if TryGeneratePoints succeeds. Otherwise the user is asked to confirm
        /// when any point is modified or the point sequence differs from the saved one.
        /// SequenceEqual also compares order, so a reordering counts as a change. Declining the
        /// prompt keeps the form open.
        /// </summary>
        private void ConfirmClose(object sender, FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                e.Cancel = !TryGeneratePoints();
            }
            else if (Points.Any(point => point.IsModified) || !SavedState.Points.SequenceEqual(CurrentPoints))
            {
                e.Cancel = !MessageBoxPresenter.Confirm(ResourceStrings.GetString(11967), ResourceStrings.GetString(12119));
            }
        }

        private void SelectMatchingElements(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var matchingElements = new List<PointRecord>();
            // The predicate always passes, so every selected point's record is collected; with no
            // selection ApplyToMatchingRows warns instead and the list stays empty.
            ApplyToMatchingRows(points => true, point => matchingElements.Add(point.Record));
            if (matchingElements.Any())
            {
                ElementSelector.Select(matchingElements, null, null, new[] { NumberParameter });
            }
        }

        private void ExportToExcel(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var fileName = string.Concat(ResourceStrings.GetString(39213), Text, ResourceStrings.GetString(39226));
            if (!SpreadsheetExporter.TryCreate(this, fileName, out var exportFile, out var workbook, out var exportOptions))
            {
                return;
            }

            // The running index becomes the sheet column, so filtered-out columns leave no gaps:
            // three passing columns with visible indexes 1, 3 and 4 land in sheet columns 0, 1 and
            // 2.
            var columns = gridView.Columns
                .Where(column => column.Visible)
                .Where(column => column.View == gridView)
                .Where(column => column.OptionsColumn.ShowInCustomizationForm)
                .OrderBy(column => column.VisibleIndex)
                .Select((column, index) => new Pair<GridColumn, int>(column, index))
                .ToArray();
            // Only data rows are exported; other selected handles, such as group rows, are
            // dropped.
            var rowHandles = gridView.GetSelectedRows().Where(rowHandle => gridView.IsDataRow(rowHandle)).ToArray();

            CollectionHelper.ForEach(columns, pair => exportOptions.Cells[0, pair.Second].PutValue(pair.First.GetCaption()));
            // The sheet row; it starts at 1 because row 0 holds the column captions.
            var rowIndex = 1;
            for (var i = 0; i < rowHandles.Length; i++)
            {
                var sourceIndex = rowHandles[i];
                // Cells get the grid's display text, so values are written as formatted on screen.
                CollectionHelper.ForEach(columns, pair => exportOptions.Cells[rowIndex, pair.Second].PutValue(gridView.GetRowCellDisplayText(sourceIndex, pair.First)));
                rowIndex++;
            }

            exportOptions.Name = Text;
            workbook.Save(workbook.FileName, SaveFormat.Xlsx, "");
            SpreadsheetExporter.Complete(exportFile, workbook, true);
        }

        private void PromptAndApplyValue(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            var args = new XtraInputBoxArgs(this, ResourceStrings.GetString(39255), e.Item.Caption, GetDefaultResponse(string.Empty));
            args.Showing += (o, showingArgs) => showingArgs.Form.TopMost = true;
            // A cancelled box gives null, which becomes empty, so cancelling and entering nothing
            // both stop here.
            var value = XtraInputBox.Show(args) as string ?? "";
            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            // Stored before the rows are processed, so the value is already set when CanApplyValue
            // and ApplyValue run.
            LastInputValue = value;
            ApplyToMatchingRows(CanApplyValue, ApplyValue);
        }

        private void ShowParameterValues(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (!EditorEventBinder.GetSelectedRowHandles(gridView).Any())
            {
                return;
            }

            var point = gridView.GetFocusedRow() as SurveyPoint;
            Autodesk.Revit.DB.Element element;
            // With no focused point, there is no element to take parameter names from (null).
            if (point == null)
            {
                element = null;
            }
            else
            {
                element = point.PointFamilyInstance;
            }

            var parameterNames = FamilyLoader.GetParameterNames(element);
            var caption = e.Item.Caption;
            var view = gridView;
            var applyValue = new Action<GridColumn, object>(SetColumnValue);
            var columns = new[] { captionColumn };
            var values = new Dictionary<GridColumn, IEnumerable<string>>();
            // Names are sorted before trimming, so leading spaces affect their order.
            values.Add(valuesColumn, parameterNames.OrderBy(name => name).Select(name => name.Trim()));
            PropertyEntry.Show(caption, view, applyValue, columns, null, values);
        }

        private void HandleNavigatorClick(object sender, NavigatorButtonClickEventArgs e)
        {
            if (e.Button.ButtonType != NavigatorButtonType.Remove)
            {
                return;
            }

            // Marked handled so the navigator's own removal does not run; RemovePoint is applied
            // to every selected point instead.
            e.Handled = true;
            ApplyToMatchingRows(points => true, RemovePoint);
        }

        /// <summary>
        /// The predicate sees the whole selection at once, so it either allows the action on all
        /// selected points or on none. The data source is refreshed only when the action ran.
        /// </summary>
        private void ApplyToMatchingRows(Predicate<SurveyPoint[]> predicate, Action<SurveyPoint> action)
        {
            var points = EditorEventBinder.GetSelectedItems<SurveyPoint>(gridView).ToArray();
            if (!points.Any())
            {
                MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(39286), ResourceStrings.GetString(2972));
                return;
            }

            if (!predicate(points))
            {
                return;
            }

            CollectionHelper.ForEach(points, action);
            gridControl.RefreshDataSource();
        }
    }
}
