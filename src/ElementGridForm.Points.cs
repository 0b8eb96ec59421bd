using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using alleBex.Core.Revit.Points;
using alleBex.Core.Revit.UI;

namespace alleBex
{
    internal partial class ElementGridForm : SelectionFilterFormBase
    {
        /// <summary>The parameter that holds a survey point's number; the document's points are the instances that have it.</summary>
        internal const string NumberParameter = "GARSAVO_Item_ID";

        private readonly Func<Document, Transform, IEnumerable<SurveyPoint>> createPoints;

        /// <summary>Whether the command asked for a modal grid; the command shows it as a dialog either way.</summary>
        private readonly bool isModal;

        private readonly HashSet<SurveyPoint> generatedPoints = new HashSet<SurveyPoint>();
        private readonly HashSet<SurveyPoint> failedPoints = new HashSet<SurveyPoint>();

        /// <summary>The name that the next point gets when no point gives one: the document's stored last point name.</summary>
        private string lastPointName;

        /// <summary>The coordinate-system setup and the points of the grid.</summary>
        internal PointGridSettings Settings { get; } = new PointGridSettings();

        /// <summary>The setup and points as the grid opened on them, to tell whether points were added or removed.</summary>
        private PointGridSettings SavedState { get; set; } = new PointGridSettings();

        /// <summary>Every point of the grid, shown or not.</summary>
        private IEnumerable<SurveyPoint> AllPoints => Settings.Points;

        /// <summary>The points that the grid shows.</summary>
        private IEnumerable<SurveyPoint> Points => Settings.Points.Where(IncludePoint);

        /// <summary>The grid's points now.</summary>
        private IEnumerable<SurveyPoint> CurrentPoints => Settings.Points;

        /// <summary>The value that the last "set value" gave.</summary>
        private string LastInputValue { get; set; }

        /// <summary>
        /// The coordinate system that the points' X, Y and Z are given in: the document's internal origin, or its
        /// project base point or survey point (turned to true north when asked), as the setup chooses.
        /// </summary>
        private Transform CurrentCoordinateSystem
        {
            get
            {
                Document document = AddinContext.ActiveDocument;
                string categoryName = Settings.OriginPoint == OriginPoint.ProjectBasePoint ? "Project Base Point" : Settings.OriginPoint == OriginPoint.SurveyPoint ? "Survey Point" : null;
                Element origin = categoryName == null || document == null ? null : new FilteredElementCollector(document).WhereElementIsNotElementType().FirstOrDefault(e => e.Category?.Name == categoryName);
                if (!(origin?.Location is LocationPoint location))
                {
                    return Transform.Identity;
                }
                double angle = Settings.UseTrueNorth ? origin.LookupParameter("Angle to True North")?.AsDouble() ?? 0 : 0;
                Transform toOrigin = Transform.CreateRotationAtPoint(XYZ.BasisZ, angle, location.Point);
                toOrigin.Origin = toOrigin.Origin - location.Point;
                return toOrigin;
            }
        }

        /// <summary>Loads the setup, the stored last point name and the points, once the grid shows.</summary>
        private void OnDeferredLoad()
        {
            Document document = AddinContext.ActiveDocument;
            PointCoordinateSystemData stored = ConfigurationHelper.LoadConfiguration<PointCoordinateSystemData>(document);
            Settings.OriginPoint = stored.OriginPoint;
            Settings.UseTrueNorth = stored.UseTrueNorth;
            lastPointName = ConfigurationHelper.LoadConfiguration<PointGenerationData>(document).NextPointNumber;
            Transform coordinateSystem = CurrentCoordinateSystem;
            IEnumerable<SurveyPoint> points = createPoints(document, coordinateSystem) ??
                new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                    .Where(instance => instance.LookupParameter(NumberParameter) != null)
                    .Select(instance => new SurveyPoint(instance, coordinateSystem));
            Settings.Points.Clear();
            foreach (SurveyPoint point in points)
            {
                Settings.Points.Add(point);
                SavedState.Points.Add(point);
            }
            originPointItem.EditValue = Settings.OriginPoint;
            checkItem.Checked = Settings.UseTrueNorth;
            gridControl.RefreshDataSource();
        }

        /// <summary>A row that the grid adds: a new point, not in the model yet.</summary>
        private void OnAddingNewPoint(object sender, AddingNewEventArgs e) =>
            e.NewObject = new SurveyPoint(CurrentCoordinateSystem) { StatusInfo = new ChangeTracker(true, () => null) };

        /// <summary>Whether the grid shows the point: not when its element has been deleted from the model meanwhile.</summary>
        private bool IncludePoint(SurveyPoint point) => point.Point == null || point.Point.IsValidObject;

        /// <summary>A coordinate column shows its values with a fixed number of decimals.</summary>
        private void ConfigureCoordinateColumn(GridColumn column) => column.DisplayFormat = "0.000";

        /// <summary>A point without a number is shown by its label.</summary>
        private void OnCustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            if (e.Column == captionColumn && string.IsNullOrEmpty(e.DisplayText) && e.ListSourceRowIndex >= 0 && e.ListSourceRowIndex < Settings.Points.Count)
            {
                e.DisplayText = Settings.Points[e.ListSourceRowIndex].Label ?? "";
            }
        }

        /// <summary>A row is kept only without errors; the first error is shown.</summary>
        private void OnValidateRow(object sender, ValidateRowEventArgs e)
        {
            string error = (e.Row as SurveyPoint)?.Validation.Select(validate => validate()).FirstOrDefault(message => message != null);
            e.Valid = error == null;
            e.ErrorText = error;
        }

        /// <summary>An edited point's model position follows its edited coordinates.</summary>
        private void OnRowObjectChanged(object sender, RowObjectEventArgs e) => (e.Row as SurveyPoint)?.RefreshCoordinates();

        /// <summary>Whether a point gives the name and remark of a point added after it: one that has a name.</summary>
        private bool IsTemplatePoint(SurveyPoint point) => !string.IsNullOrEmpty(point.Name);

        /// <summary>
        /// <paramref name="name"/>, or the stored last point name when it is empty, counted up by its trailing number
        /// until no point of the grid has it.
        /// </summary>
        private string GetUniqueName(string name)
        {
            string unique = string.IsNullOrEmpty(name) ? lastPointName ?? "" : name;
            while (AllPoints.Any(point => point.Name == unique))
            {
                Match number = Regex.Match(unique, @"\d+$");
                unique = number.Success
                    ? unique.Substring(0, number.Index) + (long.Parse(number.Value) + 1).ToString().PadLeft(number.Length, '0')
                    : unique + "1";
            }
            return unique;
        }

        /// <summary>Expresses <paramref name="points"/> in the setup's coordinate system.</summary>
        private void LoadPoints(IEnumerable<SurveyPoint> points)
        {
            Transform coordinateSystem = CurrentCoordinateSystem;
            foreach (SurveyPoint point in points)
            {
                point.CoordinateSystem = coordinateSystem;
            }
        }

        /// <summary>Shows the points in the setup's coordinate system.</summary>
        private void RefreshGrid()
        {
            LoadPoints(Settings.Points);
            gridControl.RefreshDataSource();
        }

        /// <summary>Whether OK places or updates the point: an active point that is not in the model yet, or whose values changed.</summary>
        private bool IsPointToGenerate(SurveyPoint point) => point.IsActive && (point.Point == null || point.IsModified);

        /// <summary>Readies a point for generation: its model position from its coordinates, no outcome yet.</summary>
        private void ResetPoint(SurveyPoint point)
        {
            point.RefreshCoordinates();
            generatedPoints.Remove(point);
            failedPoints.Remove(point);
        }

        /// <summary>
        /// Places each of <paramref name="points"/> that is not in the model as an instance of the survey point type, and
        /// writes each one's number, layer and description, a transaction each, in <paramref name="transactionGroup"/>.
        /// </summary>
        private void GeneratePoints(ParameterBuilder progress, TransactionGroup transactionGroup, SurveyPoint[] points)
        {
            Document document = AddinContext.ActiveDocument;
            // The type of the model's points, or else the first type whose instances get a point number.
            FamilySymbol symbol = new FilteredElementCollector(document).OfClass(typeof(FamilyInstance)).Cast<FamilyInstance>()
                .FirstOrDefault(instance => instance.LookupParameter(NumberParameter) != null)?.Symbol
                ?? new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().FirstOrDefault(type => IsPointFamily(document, type));
            transactionGroup.Start();
            foreach (SurveyPoint point in points)
            {
                using (var transaction = new Transaction(document, point.Name))
                {
                    try
                    {
                        transaction.Start();
                        if (point.Point == null || !point.Point.IsValidObject)
                        {
                            if (symbol == null)
                            {
                                throw new InvalidOperationException(ResourceStrings.GetString(39416));
                            }
                            if (!symbol.IsActive)
                            {
                                symbol.Activate();
                            }
                            point.Point = document.Create.NewFamilyInstance(point.InternalPoint, symbol, StructuralType.NonStructural);
                        }
                        point.Point.LookupParameter(NumberParameter)?.Set(point.Number ?? "");
                        point.Point.LookupParameter("Params_ItemClass")?.Set(point.Layer ?? "");
                        point.Point.LookupParameter("GARSAVO_Sub_Item_ID")?.Set(point.Description ?? "");
                        transaction.Commit();
                        generatedPoints.Add(point);
                    }
                    catch (Exception)
                    {
                        if (transaction.HasStarted())
                        {
                            transaction.RollBack();
                        }
                        failedPoints.Add(point);
                    }
                }
                progress.IncrementProgress();
            }
            transactionGroup.Assimilate();
        }

        /// <summary>Whether placing <paramref name="type"/> gives an instance with the point number parameter.</summary>
        private static bool IsPointFamily(Document document, FamilySymbol type)
        {
            using (var transaction = new Transaction(document, type.Name))
            {
                transaction.Start();
                bool isPoint = document.Create.NewFamilyInstance(XYZ.Zero, type, StructuralType.NonStructural).LookupParameter(NumberParameter) != null;
                transaction.RollBack();
                return isPoint;
            }
        }

        private bool IsGeneratedPoint(SurveyPoint point) => generatedPoints.Contains(point);

        /// <summary>A generated point is a point of the model now, with the values that it wrote.</summary>
        private void CommitPoint(SurveyPoint point)
        {
            point.StatusInfo.Status = ChangeTrackerState.Original;
            point.TryUpdateParameters();
        }

        private bool IsFailedPoint(SurveyPoint point) => failedPoints.Contains(point);

        /// <summary>A point whose generation failed (or was undone) loses the element that it had been given.</summary>
        private void RestorePoint(SurveyPoint point, SurveyPoint[] selectedPoints)
        {
            if (selectedPoints.Contains(point) && point.Point != null && !point.Point.IsValidObject)
            {
                point.Point = null;
            }
        }

        private bool IsNewPoint(SurveyPoint point) => point.StatusInfo.Status == ChangeTrackerState.New;

        private bool IsUnplacedPoint(SurveyPoint point) => point.Point == null || !point.Point.IsValidObject;

        /// <summary>Drops a point that was to be generated from the grid.</summary>
        private void RemovePoint(SurveyPoint point, SurveyPoint[] selectedPoints)
        {
            if (selectedPoints.Contains(point))
            {
                RemovePoint(point);
            }
        }

        /// <summary>Drops a point from the grid; its element, if any, stays in the model.</summary>
        private void RemovePoint(SurveyPoint point) => Settings.Points.Remove(point);

        /// <summary>Whether the value can be set: the focused column can be edited.</summary>
        private bool CanApplyValue(SurveyPoint[] points) => gridView.FocusedColumn != null && gridView.FocusedColumn.OptionsColumn.AllowEdit;

        /// <summary>Sets the focused column of the point's row to the value that was given.</summary>
        private void ApplyValue(SurveyPoint point) =>
            gridView.SetRowCellValue(Enumerable.Range(0, gridView.RowCount).FirstOrDefault(rowHandle => gridView.GetRow(rowHandle) == point), gridView.FocusedColumn, LastInputValue);

        /// <summary>The value that the input box offers: the last value given, else <paramref name="text"/>.</summary>
        private string GetDefaultResponse(string text) => LastInputValue ?? text;

        /// <summary>Sets <paramref name="column"/> of the selected rows to <paramref name="value"/>.</summary>
        private void SetColumnValue(GridColumn column, object value)
        {
            foreach (int rowHandle in EditorEventBinder.GetSelectedRowHandles(gridView))
            {
                gridView.SetRowCellValue(rowHandle, column, value);
            }
        }
    }
}
