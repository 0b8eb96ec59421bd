using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal abstract partial class ConnectorHelpers
    {
        /// <summary>The view that the command started in.</summary>
        internal View ActiveView => View;

        /// <summary>The view's plane, which picked points and run ends are projected onto.</summary>
        private Plane parentPlane => ViewPlanar;

        /// <summary>
        /// Routes the picked parts: each part becomes its own branch, turned to run towards the point that the user
        /// picks, and each is continued from its free end, in one transaction, up to the plane through the picked
        /// point square to the parts. Nothing happens when no parts were picked or no point is.
        /// </summary>
        private void ExecuteGenericCATLCommand(IEnumerable<Element> elements)
        {
            if (elements == null)
            {
                return;
            }
            OneBranch = elements.Select(DelegateCache.Shared.CreateConnectedElement).GroupBy(DelegateCache.Shared.GetElementId).Select(DelegateCache.Shared.GroupToList).ToList();
            SortBranches();
            ViewPlanar = Plane.CreateByNormalAndOrigin(View.ViewDirection, View.Origin);
            UV picked = ComputeProjectedPoint(elements, true);
            if (picked == null)
            {
                return;
            }
            OneBranch = SplitByProjection(OneBranch, picked);
            PartToActOn = OneBranch[0].Last();
            DirectionLine = Line.CreateBound(PartToActOn.endPoint, PartToActOn.endPoint + PartToActOn.direction);
            LocationValidatorObj = new ConnectorFilters(DirectionLine, View, Document.Title, Document.PathName, MinimumElementCount);
            List<int[]> indexPairs = OneBranch.Select((branch, index) => new[] { index, branch.Count - 1 }).ToList();
            ElementQueries.RunInTransaction(Document, CommandName, () =>
            {
                RunRouting();
                new RoutingLoop { owner = this, indexPairs = indexPairs }.Run();
            });
        }

        /// <summary>
        /// Continues the part at each index pair from its free end to the plane through the picked point, square to
        /// the part acted on; a part that reaches that plane already is left. The pairs are done with once routed.
        /// </summary>
        private void ProcessPairs(List<List<ConnectedElement>> branches, bool keepPairs, List<int[]> indexPairs)
        {
            var across = new PlaneDistanceProjector { plane = Plane.CreateByNormalAndOrigin(PartToActOn.direction, PartToActOn.endPoint) };
            foreach (int[] pair in indexPairs)
            {
                ConnectedElement part = branches[pair[0]][pair[1]];
                double along = (PickedPoint - part.endPoint).DotProduct(part.direction);
                if (along > Tolerance)
                {
                    ApplyRoute(part, across.ProjectWithDistance(part).distance, along);
                }
            }
            if (!keepPairs)
            {
                indexPairs.Clear();
            }
        }

        /// <summary>The categories of the fittings that part selection skips.</summary>
        private IEnumerable<BuiltInCategory> ComputeMultiCATLFittingCategories() =>
            new[] { BuiltInCategory.OST_CableTrayFitting, BuiltInCategory.OST_ConduitFitting };

        /// <summary>Keeps the picked point in model coordinates.</summary>
        private void trace(XYZ point) => PickedPoint = point;

        /// <summary>The part's free end, its distance from the picked point, and the part's length.</summary>
        private (XYZ, double, double) EvaluatePoint(ConnectedElement part, bool projectingOntoCeilings) =>
            (part.endPoint, part.endPoint.DistanceTo(PickedPoint), part.length());

        private static double ScoreCandidate((XYZ, double, double) candidate) => candidate.Item2;

        /// <summary>The index of the edge of <paramref name="part"/>'s element in <paramref name="edges"/>; -1 when there is none.</summary>
        private static int FindMatchingIndex(ConnectedElement part, List<ConnectedElement> edges) => edges.FindIndex(edge => edge.element.Id == part.element.Id);

        /// <summary>The foot of the perpendicular from <paramref name="o"/> onto the line through <paramref name="p"/> and <paramref name="q"/>; false when they are one point.</summary>
        private static bool IntersectingPointLinePlane(UV p, UV q, UV o, ref UV result)
        {
            double length = p.DistanceTo(q);
            if (length < 1e-9)
            {
                return false;
            }
            double t = ((o.U - p.U) * (q.U - p.U) + (o.V - p.V) * (q.V - p.V)) / (length * length);
            result = new UV(p.U + t * (q.U - p.U), p.V + t * (q.V - p.V));
            return true;
        }

        /// <summary>The free end of the loop's first part; null when the loop is empty.</summary>
        private static XYZ FindReferencePoint(List<ConnectedElement> loop) => loop.FirstOrDefault()?.endPoint;

        /// <summary>How far along <paramref name="origin"/> the part stands.</summary>
        private static double ProximityTo(ConnectedElement part, XYZ origin) => part.point.DotProduct(origin);

        internal partial class ConnectorFilters
        {
            private readonly Line line;
            private readonly View view;

            internal ConnectorFilters(Line line, View view, string documentTitle, string documentPath, int minimumCount)
            {
                this.line = line;
                this.view = view;
            }

            /// <summary>Brings the model up to date after a routing pass.</summary>
            internal void Update() => view.Document.Regenerate();

            /// <summary>The segment as it runs on from <paramref name="from"/>: marked extended when it runs along <paramref name="referenceLine"/>.</summary>
            internal ConnectedElement Extend(Line referenceLine, ConnectedElement segment, Connector from, int count, bool keepDirection)
            {
                segment.extended = ElementQueries.IsParallelOrAntiParallel(segment.direction, (referenceLine ?? line).Direction);
                return segment;
            }

            private sealed partial class ValueRange
            {
                internal double Min;

                internal double Max;
            }
        }

        private sealed partial class IntersectionFilter
        {
            public ConnectedElement start;

            public Line line;
        }
    }
}
