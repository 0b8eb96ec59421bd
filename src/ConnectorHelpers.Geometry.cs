/*
 * Geometry helpers for a partial connector class that works on lists of loops of ConnectedElement.
 * They count and score points, project picked points onto parentPlane, shift every point along a
 * direction taken from the shortest edge, drop duplicate edges within each loop, intersect a
 * projected segment, and measure the widest projected gap in a loop.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;


namespace alleBex
{
    abstract partial class ConnectorHelpers
    {
        /// <summary>
        /// A count of the total number of points in the List of Lists
        /// </summary>
        /// <param name="points">A List of Lists of Points</param>
        /// <returns>The count of all points</returns>
        protected virtual int CountSegments(List<List<ConnectedElement>> points)
        {
            // Flattens every inner loop before counting, so an empty outer list or empty loops
            // give 0.
            return points.SelectMany(subLoop => subLoop).ToArray().Length;
        }
        protected virtual bool AcceptsSegment(ConnectedElement point, List<List<ConnectedElement>> allPoints)
        {
            // The default accepts every point; an override can filter.
            return true;
        }
        protected virtual void RecordSegment(Line line, Element element)
        {
            // Passes the line, active view, document title, path and MinimumElementCount to
            // GeometryHelpers.visualize along with this instance.
            GeometryHelpers.visualize(this, new ConnectorFilters( line,
                ActiveView, 
                Document.Title, 
                Document.PathName, 
                MinimumElementCount
                ));
        }

        private UV ComputeProjectedPoint(IEnumerable<Element> elements, bool projectingOntoCeilings)
        {
            var pickedPoint = PickPoint(elements, projectingOntoCeilings);
            // A null pick passes straight through as null; otherwise only the in-plane UV is kept
            // and the plane distance D is ignored.
            if (pickedPoint != null)
            {
                trace(pickedPoint);
                UV uv;
                double D;
                parentPlane.Project(pickedPoint, out uv, out D);
                return uv;
            }
            else
                return null;
        }
        protected virtual (XYZ, double, double) CreateDefaultResult (List<List<ConnectedElement>> result)
        {
            // The default carries no point, with int.MaxValue as the second value and zero as the
            // third.
            return (null, int.MaxValue, 0d);
        }
        protected (XYZ, double, double) FindNearestPoint(List<List<ConnectedElement>> points, bool projectingOntoCeilings = false)
        {
            // Evaluates every point and keeps the one with the lowest ScoreCandidate; First throws
            // if the loops hold no points.
            return points.SelectMany(loop => loop)
                .Select(point => EvaluatePoint(point, projectingOntoCeilings))
                .OrderBy(candidate => ScoreCandidate(candidate))
                .First();
        }
        private List<List<ConnectedElement>> SplitByProjection(List<List<ConnectedElement>> points, UV bestVector)
        {
            var mergeable = points.SelectMany(loop => loop);
            // The shortest edge sets the shift direction; on equal lengths the earlier edge wins
            // because OrderBy is stable.
            var loopPoint = mergeable.OrderBy(edge => edge.length()).First();
            UV o; double v;
            parentPlane.Project(loopPoint.endPoint, out o, out v);
            UV n;
            parentPlane.Project(loopPoint.point, out n, out v);
            XYZ direction;
            // Keeps the edge direction when bestVector lies farther from the projected start than
            // from the projected end; for example, distances 5 and 1 keep it, otherwise it is
            // negated.
            if (bestVector.DistanceTo(n) > bestVector.DistanceTo(o))
            {
                direction = loopPoint.direction;
            }
            else 
            {
                direction = loopPoint.direction.Negate();
            }

            // Builds new lists with the same loop layout, each point replaced by its projection
            // along direction.
            var newPoints = new List<List<ConnectedElement>>();
            foreach (var loop in points)
            {
                var newLoop = new List<ConnectedElement>();
                foreach (var point in loop)
                {
                    newLoop.Add(point.project(direction));
                }
                newPoints.Add(newLoop);
            }
            return newPoints;
        }

        private static List<List<ConnectedElement>> CollectEdges(List<List<ConnectedElement>> points)
        {
            var result = new List<List<ConnectedElement>>();
            foreach (var loop in points)
            {
                result.Add(CollectEdges(loop));
            }
            return result;
        }
        private static List<ConnectedElement> CollectEdges(List<ConnectedElement> loop)
        {
            var edges = new List<ConnectedElement>();
            foreach (var p in loop)
            {
                // The first point with no match is kept, and a later match replaces it only when
                // its direction is parallel within 1e-6 to the offset between them; otherwise the
                // later one is dropped.
                var index = FindMatchingIndex(p, edges);
                if (index == -1)
                {
                    edges.Add(p);
                }
                else if (ElementQueries.IsCloseToParallel(p.direction, edges[index].point.Subtract(p.point), 1e-6))
                {
                    edges[index] = p;
                }
            }
            return edges;
        }

        static bool TryIntersectSegment(XYZ p, XYZ q, XYZ d, Plane plane, out double t)
        {
            var l = p.DistanceTo(q);
            UV uv_p; double tp;
            plane.Project(p, out uv_p, out tp);

            UV uv_q;
            plane.Project(q, out uv_q, out tp);
            var tq = uv_p.DistanceTo(uv_q);
            // Points that project within 1e-9 of each other give no usable in-plane segment, so
            // the method reports failure.
            if (tq < 1e-9)
            {
                t = 0;
                return false;
            }
            else
            {
                UV uv_o;
                plane.Project(d, out uv_o, out tp);
                // The call may rewrite uv_q through ref, so tq2 below uses the updated value.
                if (!IntersectingPointLinePlane(uv_p, uv_q, uv_o, ref uv_q))
                {
                    t = 0;
                    return false;
                }
                else
                {
                    var oq2 = uv_o.DistanceTo(uv_p);
                    var tq2 = uv_o.DistanceTo(uv_q);
                    // This solves x² - (x - tq)² = oq2² - tq2² for x; for example, tq = 4, oq2 = 3
                    // and tq2 = 5 give a = -16/8 + 2 = 0.
                    var a = (oq2 * oq2 - tq2 * tq2) / (2 * tq) + tq / 2;
                    // Rescales the in-plane position a to the 3D length l of p–q.
                    t = l * a / tq;
                    return true;
                }
            }
        }
        static double ComputeMaxSpan(List<ConnectedElement> loop)
        {
            // A loop of fewer than three points, or one whose first sorted entry lacks an element
            // or connector, yields 0.
            if (loop.Count() >= 3)
            {
                var sorted = SortByProximity(loop);
                if (sorted[0].element != null && sorted[0].connector != null)
                {
                    var plane = Plane.CreateByNormalAndOrigin(sorted[0].direction, sorted[0].point);
                    double result = 0;
                    // Compares consecutive pairs from index 2 through Count-3; with six points it
                    // checks (2,3) and (3,4), and with four or fewer the loop does not run.
                    for (int x = 2; x < sorted.Count - 2; x++)
                    {
                        UV p; UV q; double t;
                        plane.Project(sorted[x].point, out p, out t);
                        plane.Project(sorted[x + 1].point, out q, out t);
                        var d2 = p.DistanceTo(q);
                        if (d2 > result)
                        {
                            result = d2;
                        }
                    }
                    return result;
                }
            }

            return 0;
        }

        private static List<ConnectedElement> SortByProximity(List<ConnectedElement> loop)
        {
            // Loops of fewer than four points, or with no reference point, are returned in their
            // given order.
            if(loop.Count >= 4)
            {
                var reference = FindReferencePoint(loop);
                if (reference == null)
                {
                    return loop;
                }
                var origin = loop[0].point - reference;
                return loop.OrderBy(point => ProximityTo(point, origin)).ToList();
            }
            return loop;
        }
    }
}
