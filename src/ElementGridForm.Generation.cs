/*
 * Handles survey point rows in the element grid and turns selected rows into generated points. A
 * new row is seeded from the last template point and gets a validation callback that checks its
 * name against every point. Generation first saves the settings to the document and reloads the
 * points, then runs per-point generation inside a transaction group behind a progress runner.
 * Afterwards it restores failed points, removes new unplaced ones and saves the next free point
 * number.
 */
using Autodesk.Revit.DB;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Points;
using System;
using System.Linq;

namespace alleBex
{
    internal partial class ElementGridForm : SelectionFilterFormBase
    {
        #region Grid Points

        private void OnInitNewRow(object sender, InitNewRowEventArgs e)
        {
            // When there is no template point, this is null, so the name is built from an empty
            // string and the comments are left empty.
            SurveyPoint lastPoint = AllPoints.LastOrDefault(IsTemplatePoint);

            SurveyPoint row = (SurveyPoint)gridView.GetRow(e.RowHandle);

            row.Name = GetUniqueName(lastPoint != null ? lastPoint.Name : string.Empty);

            row.Comments = lastPoint?.Comments ?? "";

            row.CoordinateSystem = CurrentCoordinateSystem;

            // The closure captures this row, so each validation pass checks the row's current name
            // against the current point list.
            row.Validation.Add(() => GetPointError(row));
        }

        private bool TryGeneratePoints()
        {
            try
            {
                // If saving or reloading throws, the error is shown and generation continues with
                // the points already loaded.
                ConfigurationHelper.StoreInDocument(AddinContext.ActiveDocument, Settings);
                LoadPoints(Settings.Points);
            }
            catch (Exception ex)
            {
                MessageBoxPresenter.Show(string.Concat(ResourceStrings.GetString(39327), ex.ToString(), ResourceStrings.GetString(39416)), ResourceStrings.GetString(11424));
            }

            SurveyPoint[] selectedPoints = Points.Where(IsPointToGenerate).ToArray();
            // With nothing selected, no transaction group is opened and NextPointNumber is not
            // stored.
            if (!selectedPoints.Any())
            {
                return IntConstants.GetValue(10540) != 0;
            }

            // Selected points are reset before the transaction group is created.
            CollectionHelper.ForEach(selectedPoints, ResetPoint);

            TransactionGroup transactionGroup = new TransactionGroup(AddinContext.ActiveDocument, Text);
            try
            {
                ParameterBuilder builder = new ParameterBuilder();
                // Generated points are committed only when the runner's result equals this
                // constant; any other result skips the commit.
                if ((int)builder.WithOwner(this)
                        .WithTitle(ResourceStrings.GetString(36470))
                        .SetMessage(ResourceStrings.GetString(39511))
                        .WithTotal(selectedPoints.Length)
                        .Run(b => GeneratePoints(b, transactionGroup, selectedPoints)) == IntConstants.GetValue(10544))
                {
                    CollectionHelper.ForEach(Points.Where(IsGeneratedPoint).ToArray(), CommitPoint);
                }
            }
            finally
            {
                if (transactionGroup != null)
                {
                    transactionGroup.Dispose();
                }
            }

            // This cleanup runs after the group is disposed, whether or not the commit happened.
            CollectionHelper.ForEach(Points.Where(IsFailedPoint).ToArray(), point => RestorePoint(point, selectedPoints));
            CollectionHelper.ForEach(Points.Where(IsNewPoint).Where(IsUnplacedPoint).ToArray(), point => RemovePoint(point, selectedPoints));

            PointGenerationData data = ConfigurationHelper.LoadConfiguration<PointGenerationData>(AddinContext.ActiveDocument);
            // The next number is worked out only after the restores and removals above.
            data.NextPointNumber = GetUniqueName(string.Empty);
            ConfigurationHelper.StoreInDocument(AddinContext.ActiveDocument, data);

            gridControl.RefreshDataSource();

            return IntConstants.GetValue(10548) != 0;
        }

        private string GetPointError(SurveyPoint point)
        {
            // A null or whitespace-only name counts as empty.
            if (string.IsNullOrEmpty(point.Name?.Trim()))
            {
                return string.Concat(captionColumn.Caption, ResourceStrings.GetString(39544));
            }

            // Names are compared case-sensitively, so "P1" and "p1" are not duplicates.
            if (AllPoints.Where(p => p != point).Any(p => p.Name == point.Name))
            {
                return string.Concat(captionColumn.Caption, ResourceStrings.GetString(39649));
            }

            return null;
        }

        #region Events

        private void OnOriginPointChanged(object sender, EventArgs e)
        {
            Settings.OriginPoint = (OriginPoint)originPointItem.EditValue;
            Settings.UseTrueNorth = checkItem.Checked;
            RefreshGrid();
        }

        #endregion

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    }
}
