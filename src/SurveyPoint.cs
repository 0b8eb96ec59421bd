using System;
using System.Collections.Generic;
using System.Linq;

using Talnelia.Autodesk.Revit.PublicDefinitions;

using Autodesk.Revit.DB;

using alleBex.Core.Revit.UI;
using alleBex.Core.Revit;
using alleBex.Core.Library;

namespace alleBex
{
    internal class SurveyPoint : IStatusInfoProvider
    {
        private Transform inverseTransform = Transform.Identity;
        private Transform coordinateSystemValue = null;
        private String source = "";

        #region c'tors

        /// <summary>
        /// Only this constructor sets the status to Original; the others keep whatever status the
        /// new ChangeTracker starts with.
        /// </summary>
        public SurveyPoint() : this(Transform.Identity)
        {
            this.StatusInfo = new ChangeTracker(true, () => null);
            this.StatusInfo.Status = ChangeTrackerState.Original;
        }

        // Creates a new point not associated with any revit element
        public SurveyPoint(Transform coordinateSystem)
        {
            // Leaves StatusInfo null, yet the status members and TryUpdateParameters read it, so a
            // caller using this constructor directly must assign it first.
            this.CoordinateSystem = coordinateSystem;
        }

        // Creates a point associated with a FamilyInstance point
        public SurveyPoint(FamilyInstance point, Transform coordinateSystem) : this(coordinateSystem)
        {
            this.Point = point;
            // Falls back to the origin when the element has no point location, such as a
            // curve-based element.
            XYZ location = (this.Point.Location as LocationPoint)?.Point ?? XYZ.Zero;
            this.InternalPoint = location;

            this.StatusInfo = new ChangeTracker(true, () => null);
            // Fills X, Y and Z from the location first, because TryUpdateParameters rebuilds
            // InternalPoint from them. Otherwise it would use the values the coordinate system
            // setter derived from the origin.
            this.UpdateCoordinates(this.InternalPoint);
            this.TryUpdateParameters();
        }

        // Creates a point from a located position
        public SurveyPoint(PointLocator locator, Transform coordinateSystem) : this(coordinateSystem)
        {
            this.Description = locator.Description;
            this.Layer = locator.Layer;
            this.Number = locator.Number;
            this.InternalPoint = locator.ComputePosition();

            this.StatusInfo = new ChangeTracker(true, () => null);
            this.UpdateCoordinates(this.InternalPoint);
            this.Source = locator.Source;
        }
        #endregion c'tors

        #region Transforms

        private Transform InverseTransform
        {
            get { return this.inverseTransform; }
            set { this.inverseTransform = value; }
        }

        private Transform CoordinateSystemValue
        {
            get { return this.coordinateSystemValue; }
            set { this.coordinateSystemValue = value; }
        }

        // The coordinate system the X, Y and Z values are expressed in
        public Transform CoordinateSystem
        {
            get { return this.CoordinateSystemValue; }
            set
            {
                // In case the new value is null, avoid the null reference exception
                this.CoordinateSystemValue = value == null ? Transform.Identity : value;
                // Runs while InverseTransform still belongs to the previous system, so the same
                // model point is re-expressed in the new one. Updating the inverse first would
                // keep X, Y and Z unchanged and move the point instead.
                RefreshCoordinates();

                this.InverseTransform = this.CoordinateSystem.Inverse;
            }
        }

        #endregion Transforms

        #region Location

        // Location of the point in local model-coordinates
        internal XYZ InternalPoint { get; private set; }

        // By default, the source of the point is empty.
        public String Source 
        { 
            get { return this.source; }
            set { this.source = value; }
        }

        #endregion Location

        #region GetCorrectParameterWhilePullingFromCoordinates

        public string Layer { get; set; }

        #endregion GetCorrectParameterWhilePullingFromCoordinates

        #region Register_FamilyInstanceActivatesPoints

        // Reads the point's values from its FamilyInstance
        // Return True if the values were read
        public bool TryUpdateParameters()
        {
            // Together these checks ensure Point is non-null below: a null Point either counts as
            // unplaced or has status New.
            if (this.IsUnplaced || this.StatusInfo.Status == ChangeTrackerState.New)
                return false;

            // False when the element no longer exists, for example after it was deleted.
            if (!this.Point.IsValidObject)
                return false;

            this.RefreshCoordinates();

            // Number, Layer and Description are overwritten from the element, so edits made to
            // them are lost on each successful call.
            this.Number = ElementQueries.GetParameterValue<string>(this.Point, "GARSAVO_Item_ID", "", ParameterScope.Instance);
            this.Layer = ElementQueries.GetParameterValue<string>(this.Point, "Params_ItemClass", "", ParameterScope.Instance);
            this.Description = ElementQueries.GetParameterValue<string>(this.Point, "GARSAVO_Sub_Item_ID", "", ParameterScope.Instance);
            this.SavedRecord = this.Record;

            return true;
        }

        // Recalculates the internal point from the X, Y and Z values and updates them to the coordinate system
        public void RefreshCoordinates()
        {
            // InternalPoint follows the X, Y and Z values, not the element's current location.
            this.InternalPoint = this.InverseTransform.OfPoint(new XYZ(this.X, this.Y, this.Z));
            this.UpdateCoordinates(this.InternalPoint);
        }

        // Updates the X, Y, and Z values from a point in model-coordinates
        private void UpdateCoordinates(XYZ internalPoint)
        {
            XYZ point = this.CoordinateSystem.OfPoint(internalPoint);
            // Any rounding here is carried into InternalPoint by the next RefreshCoordinates.
            this.X = MathStuff.RoundIfNecessary(point.X, 8);
            this.Y = MathStuff.RoundIfNecessary(point.Y, 8);
            this.Z = MathStuff.RoundIfNecessary(point.Z, 8);
        }

        #endregion Register_FamilyInstanceActivatesPoints

        #region DimensionStuff

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        // The number of the point.  Used for easy identification
        public string Number { get; set; }

        // Optional description of the point.
        public String Description { get; set; }

        public FamilyInstance Point { get; set; }
        #endregion DimensionStuff

        #region StatusPropogationMethods

        public String FamilyName
        {
            get
            {
                FamilyInstance point = this.Point;
                return point != null ? ElementQueries.GetFamilyName(point) : null;
            }
        }

        public FamilyInstance PointFamilyInstance
        {
            get
            {
                FamilyInstance point = this.Point;
                // The instance this point is nested in; null when it is not nested.
                return (point != null ? point.SuperComponent : null) as FamilyInstance;
            }
        }

        public String Label
        {
            get
            {
                // New points are labelled by Number; others by the type name of the enclosing
                // instance.
                if (this.StatusInfo.Status != ChangeTrackerState.New)
                {
                    FamilyInstance pointFamilyInstance = this.PointFamilyInstance;
                    return pointFamilyInstance != null ? pointFamilyInstance.Symbol.Name : null;
                }
                return this.Number;
            }
        }

        public bool IsUnplaced
        {
            get
            {
                if (this.Point == null)
                    return this.StatusInfo.Status != ChangeTrackerState.New;
                return false;
            }
        }

        public bool IsElementMissing
        {
            get
            {
                if (this.PointFamilyInstance == null)
                    return this.StatusInfo.Status != ChangeTrackerState.New;
                return false;
            }
        }

        /// <summary>
        /// Always the negation of IsElementMissing.
        /// </summary>
        public bool IsPositioned
        {
            get
            {
                if (this.PointFamilyInstance == null)
                    return this.StatusInfo.Status == ChangeTrackerState.New;
                return true;
            }
        }

        public ChangeTracker StatusInfo { get; set; }

        #endregion StatusPropogationMethods

        #region Grid

        // The point's code; the grid keeps it hidden.
        public string Code { get; set; }

        // A free remark on the point.
        public string Remark { get; set; }

        // As Remark: what a point added after this one starts with.
        public string Comments
        {
            get { return this.Remark; }
            set { this.Remark = value; }
        }

        // Whether the point takes part when the points are generated.
        public bool IsActive { get; set; } = true;

        // As Number: the name by which the point is told apart.
        public string Name
        {
            get { return this.Number; }
            set { this.Number = value; }
        }

        // What is wrong with the point, each check giving a message or null.
        public List<Func<string>> Validation { get; } = new List<Func<string>>();

        // Whether the point's element may be edited.
        public SurveyPointStatus Status => new SurveyPointStatus(this);

        // Whether the point was read from an element of the model.
        public bool IsExisting => this.StatusInfo.Status == ChangeTrackerState.Original && this.Point != null;

        // The point's values now.
        public PointRecord Record => new PointRecord { X = this.X, Y = this.Y, Z = this.Z, Number = this.Number, Layer = this.Layer, Description = this.Description };

        // The point's values as they were read from its element; null when it was never read.
        public PointRecord SavedRecord { get; set; }

        // Whether the values differ from those read from the element.
        public bool IsModified
        {
            get
            {
                PointRecord record = this.Record;
                return this.SavedRecord != null &&
                    (record.X != this.SavedRecord.X || record.Y != this.SavedRecord.Y || record.Z != this.SavedRecord.Z ||
                     record.Number != this.SavedRecord.Number || record.Layer != this.SavedRecord.Layer || record.Description != this.SavedRecord.Description);
            }
        }

        #endregion Grid
    }
}
