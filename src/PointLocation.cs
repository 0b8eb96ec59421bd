/*
 * Holds one point in its local coordinates and also mapped into project coordinates by an optional
 * transform. When built from a Point, it also keeps that point's reference.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    internal class PointLocation
    {
        private readonly XYZ _projectCoordinate;
        private readonly XYZ _localCoordinate;
        private readonly Reference _localPointReference;

        public PointLocation(Point point, Transform transform)
        {
            _localCoordinate = point.Coord;
            // A null transform makes the project coordinate equal to the local one.
            _projectCoordinate = transform?.OfPoint(_localCoordinate) ?? _localCoordinate;
            _localPointReference = point.Reference;
        }

        public PointLocation(XYZ point, Transform transform)
        {
            _localCoordinate = point;
            _projectCoordinate = transform?.OfPoint(_localCoordinate) ?? _localCoordinate;
            // Bare coordinates carry no reference.
            _localPointReference = null;
        }

        public XYZ ProjectCoordinate => _projectCoordinate;

        public XYZ LocalCoordinate => _localCoordinate;

        public Reference LocalPointReference => _localPointReference;
    }
}
