/*
 * Holds small selectors and predicates over Revit API objects, each exposed as a public static
 * delegate field, and many of those fields sit next to an instance method with the same signature.
 * The single Instance object gives those methods a target, so a delegate can be formed from a
 * method such as Instance.ToCategoryFilter and stored in its field. Several predicates do not
 * compute their answer directly. They compare a 0/1 flag or a shape code with an IntConstants
 * lookup, and several string checks compare against ResourceStrings entries, so their outcome
 * rests on those lookups. The static fields are shared across the process and start as null, and
 * invoking one before it is assigned throws NullReferenceException.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.ApplicationServices;
using System.IO;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.DirectoryServices;
using System.Management;
using Microsoft.CSharp;
using DevExpress.XtraPdfViewer;
using alleBex;
using System.Security.Principal;

namespace alleBex
{
static partial class ElementQueries
{
    [global::System.Serializable]
    sealed partial class DelegateCache
    {
        /// <summary>
        /// This is the only instance created in this class body. Being static readonly, it is built
        /// once by the type initializer, and it lets the instance methods below serve as delegate
        /// targets without a new object per delegate.
        /// </summary>
        public static readonly DelegateCache Instance =  new DelegateCache();

        /// <summary>
        /// Null until assigned. Its Func shape matches ToCategoryFilter, so that method can be
        /// stored here through Instance.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.BuiltInCategory, global::Autodesk.Revit.DB.ElementCategoryFilter> CategoryFilterFromBuiltIn;

        /// <summary>
        /// Builds a new ElementCategoryFilter on each call, so two calls with the same category
        /// return distinct filter objects.
        /// </summary>
        internal global::Autodesk.Revit.DB.ElementCategoryFilter ToCategoryFilter(global::Autodesk.Revit.DB.BuiltInCategory category)
        { return new global::Autodesk.Revit.DB.ElementCategoryFilter(category); }

        public static global::System.Func<global::System.Type, global::Autodesk.Revit.DB.ElementClassFilter> ClassFilterFromType;
        
        /// <summary>
        /// Like ToCategoryFilter, this builds a new filter per call, here matching elements by the
        /// runtime class passed in.
        /// </summary>
        internal global::Autodesk.Revit.DB.ElementClassFilter ToClassFilter(global::System.Type type)
        { return new global::Autodesk.Revit.DB.ElementClassFilter(type); }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> IsConnectorPrimary;
        
        /// <summary>
        /// The shape test becomes a 0/1 flag, and the flag is compared with a second constant. If
        /// that constant is 1, the result is true when the shape matches. If it is 0, the result is
        /// true when the shape does not match. Any other value makes every connector return false.
        /// </summary>
        internal bool IsPrimary(global::Autodesk.Revit.DB.Connector connector)
        { int primaryFlag=((int)connector.Shape == IntConstants.GetInt(95060)) ? 1 : 0; bool result=primaryFlag == IntConstants.GetInt(95064); return result; }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> IsConnectorSecondary;
        
        /// <summary>
        /// Uses the same flag pattern as IsPrimary, but the flag comes from
        /// ElementQueries.CheckConnectorValue applied to the connector's owner element rather than
        /// to its shape.
        /// </summary>
        internal bool IsSecondary(global::Autodesk.Revit.DB.Connector connector)
        { int secondaryFlag=ElementQueries.CheckConnectorValue(connector.Owner) ? 1 : 0; bool result=secondaryFlag == IntConstants.GetInt(95068); return result; }

        public static global::System.Func<global::Autodesk.Revit.DB.RevitLinkInstance, global::Autodesk.Revit.DB.Document> LinkedDocumentSelector;
        
        internal global::Autodesk.Revit.DB.Document GetLinkDocument(global::Autodesk.Revit.DB.RevitLinkInstance linkInstance)
        { return linkInstance.GetLinkDocument(); }

        public static global::System.Func<global::Autodesk.Revit.DB.Document, string> DocumentTitleSelector;
        
        internal string GetTitle(global::Autodesk.Revit.DB.Document document)
        { return document.Title; }

        public static global::System.Func<global::Autodesk.Revit.DB.Document, string> DocumentPathSelector;
        
        /// <summary>
        /// The path comes from the ElementQueries.GetDocumentPath helper rather than a Document
        /// property, so whatever that helper returns for unsaved or linked documents is passed
        /// through unchanged.
        /// </summary>
        internal string GetPath(global::Autodesk.Revit.DB.Document document)
        { return ElementQueries.GetDocumentPath(document); }

        public static global::System.Func<global::Autodesk.Revit.DB.Document, global::Autodesk.Revit.DB.Document> DocumentSelfSelector;
        
        /// <summary>
        /// This identity projection returns the same Document reference it receives.
        /// </summary>
        internal global::Autodesk.Revit.DB.Document Self(global::Autodesk.Revit.DB.Document document)
        { return document; }

        public static global::System.Func<global::Autodesk.Revit.DB.RevitLinkInstance, string> LinkNameSelector;
        
        /// <summary>
        /// A link's name here is the path the shared helper computes for the linked document.
        /// GetLinkDocument's result is handed to the helper with no null check in this method.
        /// </summary>
        internal string GetLinkName(global::Autodesk.Revit.DB.RevitLinkInstance linkInstance)
        { return ElementQueries.GetDocumentPath(linkInstance.GetLinkDocument()); }

        public static global::System.Func<global::Autodesk.Revit.DB.FamilySymbol, global::Autodesk.Revit.DB.Family> SymbolFamilySelector;
        
        internal global::Autodesk.Revit.DB.Family GetFamily(global::Autodesk.Revit.DB.FamilySymbol symbol)
        { return symbol.Family; }

        /// <summary>
        /// Shares the Family-to-int signature of CountTypes below, whose value is the family id.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.Family, int> FamilyTypeCountSelector;
        
        /// <summary>
        /// Despite the name, this is the integer value of the family's id, not a count read from
        /// the family object.
        /// </summary>
        internal int CountTypes(global::Autodesk.Revit.DB.Family family)
        { return family.Id.IntegerValue; }

        public static global::System.Func<global::Autodesk.Revit.DB.Family, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.ElementId>> FamilySymbolIdsSelector;
        
        internal global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.ElementId> GetSymbolIds(global::Autodesk.Revit.DB.Family family)
        { return family.GetFamilySymbolIds(); }

        public static global::System.Func<global::Autodesk.Revit.DB.Level, double> LevelElevationSelector;
        
        /// <summary>
        /// Level.Elevation is in Revit's internal length unit, feet, so any conversion to display
        /// units happens elsewhere.
        /// </summary>
        internal double GetElevation(global::Autodesk.Revit.DB.Level level)
        { return level.Elevation; }

        public static global::System.Predicate<global::Autodesk.Revit.DB.View3D> View3DPredicate;
        
        /// <summary>
        /// The view argument is ignored. The result is fixed by whether the looked-up constant is
        /// nonzero, so every view gets the same answer.
        /// </summary>
        internal bool AcceptView3D(global::Autodesk.Revit.DB.View3D view)
        { return IntConstants.GetInt(95072) != 0; }

        public static global::System.Func<global::Autodesk.Revit.DB.View3D, bool> View3DEnabledPredicate;
        
        /// <summary>
        /// The flag is 1 when the view's section box is active. If the compared constant is 1, only
        /// section-boxed views pass. If it is 0, only views without an active section box pass.
        /// </summary>
        internal bool IsView3DEnabled(global::Autodesk.Revit.DB.View3D view)
        { int enabledFlag=view.IsSectionBoxActive ? 1 : 0; bool result=enabledFlag == IntConstants.GetInt(95076); return result; }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, bool> ElementHasCategory;
        
        /// <summary>
        /// This compares the element's Name, not its category, with a resource string, using
        /// ordinal, case-sensitive equality. A null element yields a null name through ?., which
        /// equals the resource only if that string is also null.
        /// </summary>
        internal bool HasCategory(global::Autodesk.Revit.DB.Element element)
        { return string.Equals(element?.Name, ResourceStrings.GetString(270445)); }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::Autodesk.Revit.DB.ElementId> ElementIdSelector;
        
        internal global::Autodesk.Revit.DB.ElementId GetElementId(global::Autodesk.Revit.DB.Element element)
        { return element.Id; }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Element, bool> ElementIsTypeCheck;
        
        /// <summary>
        /// The kind string comes from ElementQueries.GetElementKind and is compared ordinally and
        /// case-sensitively with a resource string. The element is handed to the helper without a
        /// null check here.
        /// </summary>
        internal bool IsTypeElement(global::Autodesk.Revit.DB.Element element)
        { return string.Equals(ElementQueries.GetElementKind(element), ResourceStrings.GetString(270460)); }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, bool> ElementIsInstanceCheck;
        
        /// <summary>
        /// Reads the category name, not any instance flag. An element with no category gives a null
        /// name through ?., which matches only a null resource string. A null element itself throws
        /// NullReferenceException because only Category is null-guarded.
        /// </summary>
        internal bool IsInstanceElement(global::Autodesk.Revit.DB.Element element)
        { return string.Equals(element.Category?.Name, ResourceStrings.GetString(270477)); }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::Autodesk.Revit.DB.ElementId> ElementOwnerIdSelector;
        
        /// <summary>
        /// Returns the element's own Id, so it gives the same result as GetElementId above.
        /// </summary>
        internal global::Autodesk.Revit.DB.ElementId GetOwnerId(global::Autodesk.Revit.DB.Element element)
        { return element.Id; }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, int> ConnectorIndexSelector;
        
        /// <summary>
        /// Connector.Id is a plain int, not an ElementId, so it cannot be used where an ElementId
        /// is expected.
        /// </summary>
        internal int GetConnectorIndex(global::Autodesk.Revit.DB.Connector connector)
        { return connector.Id; }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorIsConnectedCheck;
        
        /// <summary>
        /// Like AcceptView3D, this ignores its argument and returns the same value for every
        /// connector, depending only on the constant being nonzero.
        /// </summary>
        internal bool IsConnected(global::Autodesk.Revit.DB.Connector connector)
        { return IntConstants.GetInt(95080) != 0; }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, global::Autodesk.Revit.DB.Element> ConnectorOwnerSelector;
        
        /// <summary>
        /// The owner comes from ElementQueries.GetConnectorOwner rather than the Connector.Owner
        /// property, so any special handling in that helper applies here.
        /// </summary>
        internal global::Autodesk.Revit.DB.Element GetOwner(global::Autodesk.Revit.DB.Connector connector)
        { return ElementQueries.GetConnectorOwner(connector); }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element>> AdjacentElementsSelector;
        
        /// <summary>
        /// Both boolean switches passed to GetAdjacentElements come from constants, and each
        /// constant maps to true when nonzero.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element> GetAdjacent(global::Autodesk.Revit.DB.Element element)
        { return ElementQueries.GetAdjacentElements(element, IntConstants.GetInt(95084) != 0, IntConstants.GetInt(95088) != 0); }

        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element>> ConnectedElementsSelector;
        
        /// <summary>
        /// Uses the same pattern as GetAdjacent but calls GetConnectedElements, with its own pair
        /// of constant switches.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element> GetConnected(global::Autodesk.Revit.DB.Element element)
        { return ElementQueries.GetConnectedElements(element, IntConstants.GetInt(95092) != 0, IntConstants.GetInt(95096) != 0); }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element>> ChildElementsSelector;
        
        /// <summary>
        /// Calls the same helper as GetConnected with a separate pair of constant switches. ToArray
        /// runs the traversal once, at call time, so later enumeration of the result does not
        /// re-query the model.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Element> GetChildren(global::Autodesk.Revit.DB.Element element)
        { return global::System.Linq.Enumerable.ToArray(ElementQueries.GetConnectedElements(element, IntConstants.GetInt(95100) != 0, IntConstants.GetInt(95104) != 0)); }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Connector, int> ConnectorIdSelector;
        
        /// <summary>
        /// The returned number is not the connector's id. It is one of two constants, chosen by
        /// whether the connector has any references in AllRefs. A connector with a non-empty
        /// AllRefs gets the first constant, and one with an empty set gets the second.
        /// </summary>
        internal int GetConnectorId(global::Autodesk.Revit.DB.Connector connector)
        { if (!connector.AllRefs.IsEmpty)
            return IntConstants.GetInt(95108); return IntConstants.GetInt(95112); }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, int> ConnectorOwnerIdSelector;
        
        /// <summary>
        /// Returns Connector.Id, the same value GetConnectorIndex produces.
        /// </summary>
        internal int GetConnectorOwnerId(global::Autodesk.Revit.DB.Connector connector)
        { return connector.Id; }

        /// <summary>
        /// Its shape fits SelectMany over string-keyed ConduitSizes entries, flattening every
        /// entry's sizes into one ConduitSize sequence.
        /// </summary>
        public static global::System.Func<global::System.Collections.Generic.KeyValuePair<string, global::Autodesk.Revit.DB.Electrical.ConduitSizes>, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Electrical.ConduitSize>> ConduitSizeExpander;

        /// <summary>
        /// The sizes are the entry's value itself, read from this method's copy of the pair.
        /// </summary>
        internal global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.Electrical.ConduitSize> ExpandConduitSizes(global::System.Collections.Generic.KeyValuePair<string, global::Autodesk.Revit.DB.Electrical.ConduitSizes> entry)
        { return entry.Value; }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorSystemCheck;
        
        /// <summary>
        /// Uses the same flag-then-compare pattern as IsPrimary, with its own pair of shape and
        /// comparison constants.
        /// </summary>
        internal bool IsSystemConnector(global::Autodesk.Revit.DB.Connector connector)
        { return (((int)connector.Shape == IntConstants.GetInt(95116)) ? 1 : 0) == IntConstants.GetInt(95120); }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorInsulationCheck;
        
        /// <summary>
        /// A new Domain array is built on every call, with its length taken from a constant. Only
        /// one slot is assigned below; any other slot keeps Domain's zero value and still takes
        /// part in the Contains test.
        /// </summary>
        internal bool IsInsulationConnector(global::Autodesk.Revit.DB.Connector connector)
        { global::Autodesk.Revit.DB.Domain domain = connector.Domain; global::Autodesk.Revit.DB.Domain[] domains = new global::Autodesk.Revit.DB.Domain[IntConstants.GetInt(95124)];
            // Both the index and the stored Domain value come from constants. The index must be
            // below the array length set on the line above, or every call throws
            // IndexOutOfRangeException.
            domains[IntConstants.GetInt(95128)] = (global::Autodesk.Revit.DB.Domain)IntConstants.GetInt(95132);
            // Contains here is LINQ's Enumerable.Contains with default enum equality. Its match
            // flag is then compared with a constant, as in IsPrimary, so the constant decides
            // whether a match means true or false.
            return (domains.Contains(domain) ? 1 : 0) == IntConstants.GetInt(95136); }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorDirectionCheck;
        
        /// <summary>
        /// The flag comes from ElementQueries.CheckConnectorDirection and is compared with a
        /// constant in the same way as the shape flags above.
        /// </summary>
        internal bool IsDirectionMatch(global::Autodesk.Revit.DB.Connector connector)
        { return (ElementQueries.CheckConnectorDirection(connector) ? 1 : 0) == IntConstants.GetInt(95140); }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorFlagCheck;
        
        /// <summary>
        /// Unlike IsPrimary, this compares the shape code directly with a constant, so a match
        /// always yields true.
        /// </summary>
        internal bool IsFlagged(global::Autodesk.Revit.DB.Connector connector)
        { return (int)connector.Shape == IntConstants.GetInt(95144); }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorRoundCheck;
        
        /// <summary>
        /// This is a direct shape comparison like IsFlagged, with a different constant.
        /// </summary>
        internal bool IsRound(global::Autodesk.Revit.DB.Connector connector)
        { return (int)connector.Shape == IntConstants.GetInt(95164); }
        
        public static global::System.Func<global::Autodesk.Revit.DB.Connector, int> ConnectorShapeSelector;
        
        /// <summary>
        /// Returns Connector.Id rather than Connector.Shape, so the value matches GetConnectorIndex
        /// and GetConnectorOwnerId.
        /// </summary>
        internal int GetShape(global::Autodesk.Revit.DB.Connector connector)
        { return connector.Id; }


        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorSpecialCheck;
        
        public static global::System.Func<global::System.Collections.Generic.IList<global::Autodesk.Revit.DB.Connector>, bool> ConnectorListPairCheck;
        
        /// <summary>
        /// Two connectors are picked from the list by looked-up indexes, and the Z axes of their
        /// coordinate systems are compared within a double tolerance. The list must hold an entry
        /// at each of those indexes.
        /// </summary>
        internal bool IsListPairParallel(global::System.Collections.Generic.IList<global::Autodesk.Revit.DB.Connector> connectors)
        { return ElementQueries.IsParallelOrAntiParallel(connectors[IntConstants.GetInt(95168)].CoordinateSystem.BasisZ,
                    connectors[IntConstants.GetInt(95172)].CoordinateSystem.BasisZ, IntConstants.GetDouble(95176)); }

        public static global::System.Func<global::Autodesk.Revit.DB.Connector, bool> ConnectorLoopCheck;

        public static global::System.Func<global::Autodesk.Revit.DB.FabricationService, int> FabricationServiceCountSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.FabricationService, string> FabricationServiceNameSelector;

        /// <summary>
        /// Takes a tuple of two ints and a button and yields a button.
        /// FabricationButtonPairSelector two fields below has the identical signature.
        /// </summary>
        public static global::System.Func<global::System.ValueTuple<int, int, global::Autodesk.Revit.DB.FabricationServiceButton>, global::Autodesk.Revit.DB.FabricationServiceButton> FabricationButtonSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.FabricationServiceButton, bool> FabricationButtonEnabledCheck;

        public static global::System.Func<global::System.ValueTuple<int, int, global::Autodesk.Revit.DB.FabricationServiceButton>, global::Autodesk.Revit.DB.FabricationServiceButton> FabricationButtonPairSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.FabricationServiceButton, bool> FabricationButtonVisibleCheck;

        /// <summary>
        /// The (button, int) tuple input pairs a button with an integer, so the check can depend on
        /// both.
        /// </summary>
        public static global::System.Func<global::System.ValueTuple<global::Autodesk.Revit.DB.FabricationServiceButton, int>, bool> FabricationButtonIndexCheck;

        public static global::System.Func<global::Autodesk.Revit.DB.FabricationAncillaryUsage, bool> AncillaryUsageCheck;
        
        public static global::System.Func<global::Autodesk.Revit.DB.FabricationAncillaryUsage, double> AncillaryUsageLengthSelector;
        
        /// <summary>
        /// Projects one ProviderSlotRecord into a sequence of points. The three XYZ selectors after
        /// it and the two UV selectors each map a point to a single double.
        /// </summary>
        public static global::System.Func<ProviderSlotRecord, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.XYZ>> PointSequenceSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.XYZ, double> PointXSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.XYZ, double> PointYSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.XYZ, double> PointZSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.UV, double> UVUSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.UV, double> UVVSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.Category, bool> CategoryVisibleCheck;

        /// <summary>
        /// CategoryBuiltInSelector and CategoryBuiltInIdSelector share the same
        /// Category-to-BuiltInCategory signature.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.Category, global::Autodesk.Revit.DB.BuiltInCategory> CategoryBuiltInSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.Category, global::Autodesk.Revit.DB.Category> CategoryParentSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.Category, global::Autodesk.Revit.DB.BuiltInCategory> CategoryBuiltInIdSelector;

        /// <summary>
        /// Has the same signature as CategoryFilterFromBuiltIn at the top of the class, so either
        /// field could hold ToCategoryFilter.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.BuiltInCategory, global::Autodesk.Revit.DB.ElementCategoryFilter> CategoryFilterFromBuiltInId;


        public static global::System.Func<string, string> NameNormalizer;

        public static global::System.Func<global::Autodesk.Revit.DB.Parameter, global::Autodesk.Revit.DB.ElementId> ParameterIdSelector;
        
        /// <summary>
        /// CollectorRefiner and CollectorSorter both take and return a FilteredElementCollector, so
        /// they can be chained one after the other on the same collector.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.FilteredElementCollector, global::Autodesk.Revit.DB.FilteredElementCollector> CollectorRefiner;

        public static global::System.Func<global::Autodesk.Revit.DB.FilteredElementCollector, global::Autodesk.Revit.DB.FilteredElementCollector> CollectorSorter;

        public static global::System.Func<global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.ElementId>, global::System.Collections.Generic.IEnumerable<global::Autodesk.Revit.DB.ElementId>> ElementIdSequenceSelector;

        /// <summary>
        /// Several checks here take a ParameterBindingEntry, and ParameterNameSelector projects the
        /// same record to a string.
        /// </summary>
        public static global::System.Func<ParameterBindingEntry, bool> ParameterDefinitionCheck;

        public static global::System.Func<global::Autodesk.Revit.DB.Definition, bool> DefinitionNameCheck;

        public static global::System.Func<ParameterBindingEntry, bool> ParameterReadOnlyCheck;

        public static global::System.Func<ParameterBindingEntry, string> ParameterNameSelector;

        public static global::System.Func<ParameterBindingEntry, bool> ParameterSharedCheck;

        public static global::System.Func<global::Autodesk.Revit.DB.Category, bool> CategoryAllowedCheck;

        public static global::System.Func<string, bool> StringMatchCheck;

        public static global::System.Func<string, string> StringKeySelector;

        public static global::System.Func<global::Autodesk.Revit.DB.Parameter, bool> ParameterValueCheck;

        /// <summary>
        /// PairFirstSelector and CachedKeySelector share a (string, string)-to-string signature.
        /// Together with GroupFirstPairSelector, which reduces a string-keyed group of pairs to one
        /// pair, these fit grouping pairs by a string key and keeping one pair per group.
        /// </summary>
        public static global::System.Func<global::System.ValueTuple<string, string>, string> PairFirstSelector;

        public static global::System.Func<global::System.ValueTuple<string, string>, string> CachedKeySelector;

        public static global::System.Func<global::System.Linq.IGrouping<string, global::System.ValueTuple<string, string>>, global::System.ValueTuple<string, string>> GroupFirstPairSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.Element, global::Autodesk.Revit.DB.ElementId> ElementTypeIdSelector;

        public static global::System.Func<global::Autodesk.Revit.DB.FillPatternElement, bool> FillPatternCheck;

        public static global::System.Func<global::Autodesk.Revit.DB.ViewFamilyType, bool> ViewFamilyTypeCheck;

        /// <summary>
        /// Maps a ScheduleSheetInstance to an ElementId.
        /// </summary>
        public static global::System.Func<global::Autodesk.Revit.DB.ScheduleSheetInstance, global::Autodesk.Revit.DB.ElementId> ScheduleSheetIdSelector;

    }
}
}
