/*
 * Supplies the pieces that ConnectorHelpers' queries over Revit connectors and connected elements
 * plug into: static delegate fields, instance methods whose signatures match them, and small state
 * holders that carry an owner and captured data into a method call. The delegate fields start
 * null, and SelectElements shows the fill-once pattern by assigning ElementSelector from the
 * Shared instance on first use and reusing it afterwards. ValueRange compares a candidate's Value
 * and Diameter against Min and Max. SelectionContext colours or resets a set of elements in the
 * owner's active view, RoutingLoop repeats pair processing until told to stop, and IndexedVisitor
 * relabels group ids from a start index onward.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal abstract partial class ConnectorHelpers
    {
        internal partial class ConnectorFilters
        {
            private sealed partial class ValueRange
            {
                /// <summary>
                /// Diameter is only tested when Value &lt;= Max, and Min only when Diameter &gt;=
                /// Max as well; otherwise the fixed constant decides. For example, with Min 1, Max
                /// 5, Value 3 and Diameter 6, both guards pass and Value &gt;= Min gives a flag of
                /// 0, so the result is whether the constant equals 0.
                /// </summary>
                internal bool IsInRange(SegmentCandidate candidate)
                {
                    if (candidate.Value <= Max)
                    {
                        if (candidate.Diameter >= Max)
                        {
                            return (!(candidate.Value >= Min) ? 1 : 0) ==
                                   IntConstants.Value(105644);
                        }
                    }

                    return IntConstants.Value(105648) != 0;
                }

                /// <summary>
                /// Only a Value at or below Min reaches the Diameter test, where the flag is 1 when
                /// Diameter is below Max; that flag is then compared with a constant rather than
                /// returned directly.
                /// </summary>
                internal bool IsAtOrBelowMin(SegmentCandidate candidate)
                {
                    if (candidate.Value <= Min)
                    {
                        return (!(Max <= candidate.Diameter) ? 1 : 0) ==
                               IntConstants.Value(105652);
                    }

                    return IntConstants.Value(105656) != 0;
                }

                /// <summary>
                /// A Value below Min skips the Diameter test and takes the fixed constant;
                /// otherwise the flag is 1 when Diameter exceeds Max and is compared with a
                /// constant.
                /// </summary>
                internal bool IsAboveMinBeyondMax(SegmentCandidate candidate)
                {
                    if (Min <= candidate.Value)
                    {
                        return (!(candidate.Diameter <= Max) ? 1 : 0) ==
                               IntConstants.Value(105660);
                    }

                    return IntConstants.Value(105664) != 0;
                }
            }

            [Serializable]
            internal sealed class SharedDelegates
            {
                /// <summary>
                /// Single instance whose methods can be bound to the static delegate fields below,
                /// so every binding shares one target object.
                /// </summary>
                public static readonly ConnectorFilters.SharedDelegates SharedInstance =
                    new SharedDelegates();

                /// <summary>
                /// These static fields start null and are shared across all instances; each matches
                /// the signature of one instance method in this class.
                /// </summary>
                public static Func<Connector, bool> ConnectorPredicate;

                public static Func<(Connector, double), double> ConnectorLengthSelector;

                public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                    ConnectedListSelector;

                public static Func<ConnectedElement, double> ElementLengthSelector;

                public SharedDelegates()
                { }

                private double ToDoubleValue(SegmentCandidate candidate)
                {
                    return candidate.Value;
                }

                internal bool IsConnectorActive(Connector connector)
                {
                    // The connected state is turned into 0 or 1 and compared with a constant, so
                    // whether this returns true for connected or unconnected connectors depends on
                    // that constant.
                    return (ElementQueries.IsConnected(connector) ? 1 : 0) == IntConstants.Value(105668);
                }

                /// <summary>
                /// Picks the number out of a connector pair, in the shape that
                /// ConnectorLengthSelector expects.
                /// </summary>
                internal double GetSecondItem((Connector, double) tuple)
                {
                    return tuple.Item2;
                }

                internal IEnumerable<ConnectedElement> AsEnumerable(List<ConnectedElement> list)
                {
                    return list;
                }

                internal double GetSegmentLength(ConnectedElement connected)
                {
                    // The length comes from ConnectedElement's own length() method, not from a
                    // parameter lookup as in GetLengthParameter.
                    return connected.length();
                }
            }
        }

        [Serializable]
        internal sealed class DelegateCache
        {
            /// <summary>
            /// Shared target instance for the method bindings; SelectElements binds ElementSelector
            /// to Shared.GetElement.
            /// </summary>
            public static readonly DelegateCache Shared =
                new DelegateCache();

            /// <summary>
            /// Like the fields in SharedDelegates, these are static, start null and are meant to
            /// hold bindings to the instance methods below.
            /// </summary>
            public static Predicate<Element> ElementPredicate;

            public static Func<Element, ConnectedElement>
                ToConnectedElement;

            public static Func<List<ConnectedElement>, double>
                TotalLengthSelector;

            public static Func<ConnectedElement, int>
                ElementIdSelector;

            public static Func<IGrouping<int, ConnectedElement>,
                    List<ConnectedElement>>
                GroupToListSelector;

            public static Func<List<ConnectedElement>, int>
                ListLengthSelector;

            public static Func<ConnectedElement, int>
                OwnerIdSelector;

            public static Func<ConnectedElement, Element>
                ElementSelector;

            public static Func<List<ConnectedElement>, IEnumerable<Element>>
                ElementsSelector;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentityOne;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentityTwo;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentityThree;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentityFour;

            public static Func<ConnectedElement, double>
                LengthSelector;

            public static Func<List<ConnectedElement>, int>
                ListCountSelector;

            public static Func<(List<ConnectedElement>, double), double>
                ThresholdSelector;

            public static Func<(List<ConnectedElement>, double), List<ConnectedElement>>
                GroupItemsSelector;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentityFive;

            public static Func<ConnectedElement, bool>
                ConnectedPredicate;

            public static Func<ConnectedElement, bool>
                InsulatedPredicate;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentitySix;

            public static Func<List<ConnectedElement>, IEnumerable<ConnectedElement>>
                IdentitySeven;

            public static Func<List<ConnectedElement>, int>
                GroupCountSelector;

            public static Func<(ConnectedElement, double), double>
                TupleLengthSelector;

            public DelegateCache()
            { }

            internal bool HasConnectors(
                Element element)
            {
                return ElementQueries
                    .HasConnectors(element);
            }

            internal ConnectedElement CreateConnectedElement(Element element)
            {
                // GetEndConnectors returns a pair, and its first and second items go to the
                // constructor in that order, so swapping them would swap the element's ends.
                var endConnectors = ElementExtensions.GetEndConnectors(element);
                Connector first = endConnectors.Item1;
                Connector second = endConnectors.Item2;
                return new ConnectedElement(element, first, second);
            }

            internal double SumLengths(List<ConnectedElement> list)
            {
                // Lengths are selected, summed and then passed through Math.Abs, so the
                // returned value is that call's result rather than the raw sum.
                return Math.Abs(
                    SelectLengths.Of(
                        list,
                        IntConstants.Value(91016)
                    ).Sum()
                );
            }

            /// <summary>
            /// Returns the group id, not the Revit element id; GetOwnerId gives the latter.
            /// </summary>
            internal int GetElementId(ConnectedElement connected)
            {
                return connected.groupId;
            }

            internal List<ConnectedElement> GroupToList(IGrouping<int, ConnectedElement> group)
            {
                // Copies the grouping into a new list, so later changes to the list do not touch
                // the grouping.
                return System.Linq.Enumerable.ToList(group);
            }

            internal int CountItems(List<ConnectedElement> list)
            {
                return list.Count;
            }

            internal int GetOwnerId(ConnectedElement connected)
            {
                // Uses the element's Id as a plain integer through IntegerValue.
                return connected.element.Id.IntegerValue;
            }

            internal IEnumerable<Element> SelectElements(List<ConnectedElement> list)
            {
                // ElementSelector is filled on first call and reused afterwards; Select is lazy,
                // so elements are read only when the result is enumerated.
                return System.Linq.Enumerable.Select(list, ElementSelector ?? (ElementSelector = new Func<ConnectedElement, Element>(Shared.GetElement)));
            }

            internal Element GetElement(ConnectedElement connected)
            {
                return connected.element;
            }

            /// <summary>
            /// These pass-through methods return the same list instance without copying, so callers
            /// see later changes to it.
            /// </summary>
            internal IEnumerable<ConnectedElement> KeepAll(List<ConnectedElement> list)
            {
                return list;
            }

            internal IEnumerable<ConnectedElement> SelectAll(List<ConnectedElement> list)
            {
                return list;
            }

            internal IEnumerable<ConnectedElement> IncludeAll(List<ConnectedElement> list)
            {
                return list;
            }

            internal IEnumerable<ConnectedElement> PassAll(List<ConnectedElement> list)
            {
                return list;
            }

            /// <summary>
            /// Length is read through ElementQueries.GetLength rather than
            /// ConnectedElement.length(), so the two selectors may give different numbers for the
            /// same element.
            /// </summary>
            internal double GetLengthParameter(ConnectedElement connected)
            {
                // Length is measured with no view, not against the owner's view, so it
                // does not follow the view being highlighted.
                return ElementQueries.GetLength(connected.element, null);
            }

            internal int CountList(List<ConnectedElement> list)
            {
                return list.Count;
            }

            /// <summary>
            /// Tuple accessors: GetThreshold takes the number and GetGroupItems takes the list from
            /// a (list, number) pair.
            /// </summary>
            internal double GetThreshold((List<ConnectedElement>, double) tuple)
            {
                return tuple.Item2;
            }

            internal List<ConnectedElement> GetGroupItems((List<ConnectedElement>, double) tuple)
            {
                return tuple.Item1;
            }

            internal IEnumerable<ConnectedElement> WholeList(List<ConnectedElement> list)
            {
                return list;
            }

            internal bool IsValidConnection(ConnectedElement connected)
            {
                // Filters out elements that have no end connector.
                return connected.endConnector != null;
            }

            /// <summary>
            /// This reads endConnector without a null check, so run IsValidConnection first or a
            /// null end connector throws; the result is IsConnected as 0 or 1 compared with a
            /// constant.
            /// </summary>
            internal bool HasActiveConnector(ConnectedElement connected)
            {
                return (connected.endConnector.IsConnected ? 1 : 0) == IntConstants.Value(91020);
            }

            internal IEnumerable<ConnectedElement> EnumerateAll(List<ConnectedElement> list)
            {
                return list;
            }

            internal IEnumerable<ConnectedElement> AllItems(List<ConnectedElement> list)
            {
                return list;
            }

            internal int CountSegments(List<ConnectedElement> segments)
            {
                return segments.Count;
            }

            internal double GetLengthValue((ConnectedElement, double) tuple)
            {
                return tuple.Item2;
            }
        }

        /// <summary>
        /// Both fields must be set before either method is called, because both read
        /// owner.ActiveView and pass elements straight through.
        /// </summary>
        private sealed class SelectionContext
        {
            public ConnectorHelpers owner;

            public IEnumerable<Element> elements;

            internal void HighlightElements()
            {
                // The three constants are the red, green and blue parts; each must be 0 to 255 or
                // Color.FromArgb throws ArgumentException.
                ElementQueries.ColorElements(owner.ActiveView, elements, System.Drawing.Color.FromArgb(IntConstants.Value(91024), IntConstants.Value(91028), IntConstants.Value(91032)), null, IntConstants.Value(91036), IntConstants.Value(91040) != 0);
            }

            internal void ResetHighlight()
            {
                // Clears the overrides on the same elements in the same view that
                // HighlightElements coloured.
                ElementQueries.ResetElementOverrides(owner.ActiveView, elements, null, IntConstants.Value(91044) != 0);
            }
        }

        private sealed class RoutingLoop
        {
            public ConnectorHelpers owner;

            public List<int[]> indexPairs;

            /// <summary>
            /// Each pass processes the index pairs with OneBranch, then updates the location
            /// validator before any exit test, so the validator is refreshed even on a cancelled
            /// pass.
            /// </summary>
            internal void Run()
            {
                bool repeat;
                do
                {
                    owner.ProcessPairs(owner.OneBranch, IntConstants.Value(91048) != 0, indexPairs);
                    owner.LocationValidatorObj.Update();
                    if (owner.ShouldCancel)
                    {
                        break;
                    }

                    RunSettings settings = owner.MultiRunConfigurationData;
                    int proceed;
                    // Without run settings, a constant alone decides whether to continue; with
                    // settings, the ActionMode must equal a constant.
                    if (settings == null)
                    {
                        proceed = IntConstants.Value(91052);
                    }
                    else
                    {
                        proceed = ((int)settings.ActionMode == IntConstants.Value(91056)) ? 1 : 0;
                    }

                    if (proceed == 0)
                    {
                        break;
                    }
                    // Even when continuing is allowed, another pass runs only if
                    // SkipOrientationCheck is true, so the loop runs at least once and stops as
                    // soon as that flag is false.
                    repeat = owner.SkipOrientationCheck;
                } while (repeat);
            }
        }

        /// <summary>
        /// Holds the list being searched, its owner and the group id that IndexedVisitor looks for.
        /// </summary>
        private sealed class SearchState
        {
            public List<ConnectedElement> connectedElements;

            public ConnectorHelpers owner;

            public int targetId;
        }

        private sealed class IndexedVisitor
        {
            public int startIndex;

            public int groupIndex;

            public ConnectorHelpers.SearchState searchState;

            /// <summary>
            /// Relabels in place; elements before startIndex keep their group even if it matches.
            /// For example, with startIndex 2, targetId 7 and groupIndex 3, a group 7 item at index
            /// 1 stays 7, one at index 2 becomes 3, and a group 5 item at index 4 is unchanged.
            /// </summary>
            internal void Visit(ConnectedElement connected, int index)
            {
                if (index >= startIndex)
                {
                    if (connected.groupId == searchState.targetId)
                    {
                        connected.groupId = groupIndex;
                    }
                }
            }
        }

        private sealed partial class PointProjectionContext
        {
            public ConnectorHelpers owner;

            /// <summary>
            /// Flag that travels with the owner; as a bool field it starts false.
            /// </summary>
            public bool matched;
        }
    }
}
