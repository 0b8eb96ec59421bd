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
    [Serializable]
    sealed partial class DelegateCache
    {
        /// <summary>
        /// The one shared instance whose methods back the delegate fields below. As a static
        /// readonly field it is created once, when the class is first initialized, and is never
        /// replaced.
        /// </summary>
        public static readonly DelegateCache Instance =  new DelegateCache();

        /// <summary>
        /// Delegate fields are null until something assigns them, and invoking a null one throws
        /// NullReferenceException. Being static, none of them is written out when an instance of
        /// this Serializable class is serialized.
        /// </summary>
        public static Func<BuiltInCategory, ElementCategoryFilter> CategoryFilterFromBuiltIn;

        internal ElementCategoryFilter ToCategoryFilter(BuiltInCategory category)
        { return new ElementCategoryFilter(category); }

        public static Func<Type, ElementClassFilter> ClassFilterFromType;
        
        internal ElementClassFilter ToClassFilter(Type type)
        { return new ElementClassFilter(type); }

        public static Func<Connector, bool> IsConnectorPrimary;
        
        /// <summary>
        /// The match is first turned into 0 or 1 and then compared with a looked-up constant.
        /// Whether a match yields true therefore depends on that constant, not on the equality
        /// alone.
        /// </summary>
        internal bool IsPrimary(Connector connector)
        { int primaryFlag=((int)connector.Shape == IntConstants.GetInt(95060)) ? 1 : 0; bool result=primaryFlag == IntConstants.GetInt(95064); return result; }

        public static Func<Connector, bool> IsConnectorSecondary;
        
        /// <summary>
        /// Same 0-or-1 step as IsPrimary, so the looked-up constant decides whether a passing check
        /// means true or false.
        /// </summary>
        internal bool IsSecondary(Connector connector)
        { int secondaryFlag=ElementQueries.CheckConnectorValue(connector.Owner) ? 1 : 0; bool result=secondaryFlag == IntConstants.GetInt(95068); return result; }

        public static Func<RevitLinkInstance, Document> LinkedDocumentSelector;
        
        internal Document GetLinkDocument(RevitLinkInstance linkInstance)
        { return linkInstance.GetLinkDocument(); }

        public static Func<Document, string> DocumentTitleSelector;
        
        internal string GetTitle(Document document)
        { return document.Title; }

        public static Func<Document, string> DocumentPathSelector;
        
        internal string GetPath(Document document)
        { return ElementQueries.GetDocumentPath(document); }

        public static Func<Document, Document> DocumentSelfSelector;
        
        /// <summary>
        /// Identity selector, for places that require a Func from a document to a document.
        /// </summary>
        internal Document Self(Document document)
        { return document; }

        public static Func<RevitLinkInstance, string> LinkNameSelector;
        
        /// <summary>
        /// The name is the path of the linked document, not a property of the link instance. It
        /// depends on the link document being available from the instance.
        /// </summary>
        internal string GetLinkName(RevitLinkInstance linkInstance)
        { return ElementQueries.GetDocumentPath(linkInstance.GetLinkDocument()); }

        public static Func<FamilySymbol, Family> SymbolFamilySelector;
        
        internal Family GetFamily(FamilySymbol symbol)
        { return symbol.Family; }

        public static Func<Family, int> FamilyTypeCountSelector;
        
        /// <summary>
        /// Despite the name, this is the integer value of the family's id, not a count read from
        /// the family object.
        /// </summary>
        internal int CountTypes(Family family)
        { return family.Id.IntegerValue; }

        public static Func<Family, IEnumerable<ElementId>> FamilySymbolIdsSelector;
        
        internal IEnumerable<ElementId> GetSymbolIds(Family family)
        { return family.GetFamilySymbolIds(); }

        public static Func<Level, double> LevelElevationSelector;
        
        internal double GetElevation(Level level)
        { return level.Elevation; }

        public static Predicate<View3D> View3DPredicate;
        
        /// <summary>
        /// The view is never read. Every view gets the same answer, fixed by the looked-up
        /// constant, so this predicate either keeps all views or drops all of them.
        /// </summary>
        internal bool AcceptView3D(View3D view)
        { return IntConstants.GetInt(95072) != 0; }

        public static Func<View3D, bool> View3DEnabledPredicate;
        
        internal bool IsView3DEnabled(View3D view)
        { int enabledFlag=view.IsSectionBoxActive ? 1 : 0; bool result=enabledFlag == IntConstants.GetInt(95076); return result; }

        public static Func<Element, bool> ElementHasCategory;
        
        /// <summary>
        /// This is a text match between a value read from the element and a resource string, so it
        /// depends on how that value is spelled.
        /// </summary>
        internal bool HasCategory(Element element)
        { return string.Equals(element?.Name, ResourceStrings.GetString(270445)); }

        public static Func<Element, ElementId> ElementIdSelector;
        
        internal ElementId GetElementId(Element element)
        { return element.Id; }
        
        public static Func<Element, bool> ElementIsTypeCheck;
        
        /// <summary>
        /// A text comparison of the element's kind against a resource string decides this.
        /// </summary>
        internal bool IsTypeElement(Element element)
        { return string.Equals(ElementQueries.GetElementKind(element), ResourceStrings.GetString(270460)); }

        public static Func<Element, bool> ElementIsInstanceCheck;
        
        /// <summary>
        /// Like IsTypeElement, this is a text comparison against a different resource string. Both
        /// checks could be false for the same element.
        /// </summary>
        internal bool IsInstanceElement(Element element)
        { return string.Equals(element.Category?.Name, ResourceStrings.GetString(270477)); }

        public static Func<Element, ElementId> ElementOwnerIdSelector;
        
        /// <summary>
        /// This performs the same lookup as GetElementId, so the two selectors give equal results
        /// for the same element.
        /// </summary>
        internal ElementId GetOwnerId(Element element)
        { return element.Id; }

        public static Func<Connector, int> ConnectorIndexSelector;
        
        /// <summary>
        /// This uses the same lookup as GetConnectorOwnerId and GetShape, so all three selectors
        /// give one value for a given connector.
        /// </summary>
        internal int GetConnectorIndex(Connector connector)
        { return connector.Id; }

        public static Func<Connector, bool> ConnectorIsConnectedCheck;
        
        /// <summary>
        /// The connector is never read. Every connector gets the same constant-derived answer.
        /// </summary>
        internal bool IsConnected(Connector connector)
        { return IntConstants.GetInt(95080) != 0; }

        public static Func<Connector, Element> ConnectorOwnerSelector;
        
        internal Element GetOwner(Connector connector)
        { return ElementQueries.GetConnectorOwner(connector); }

        public static Func<Element, IEnumerable<Element>> AdjacentElementsSelector;
        
        /// <summary>
        /// Both flags come from looked-up constants, so every element is queried with the same
        /// options.
        /// </summary>
        internal IEnumerable<Element> GetAdjacent(Element element)
        { return ElementQueries.GetAdjacentElements(element, IntConstants.GetInt(95084) != 0, IntConstants.GetInt(95088) != 0); }

        public static Func<Element, IEnumerable<Element>> ConnectedElementsSelector;
        
        /// <summary>
        /// The result is returned as the helper produced it. If it is lazy, every enumeration
        /// repeats the walk.
        /// </summary>
        internal IEnumerable<Element> GetConnected(Element element)
        { return ElementQueries.GetConnectedElements(element, IntConstants.GetInt(95092) != 0, IntConstants.GetInt(95096) != 0); }
        
        public static Func<Element, IEnumerable<Element>> ChildElementsSelector;
        
        /// <summary>
        /// This calls the same helper as GetConnected, with its own pair of looked-up flags.
        /// ToArray runs the query once at call time, so later enumerations reuse that snapshot and
        /// don't repeat the walk or see later model changes.
        /// </summary>
        internal IEnumerable<Element> GetChildren(Element element)
        { return Enumerable.ToArray(ElementQueries.GetConnectedElements(element, IntConstants.GetInt(95100) != 0, IntConstants.GetInt(95104) != 0)); }
        
        public static Func<Connector, int> ConnectorIdSelector;
        
        internal int GetConnectorId(Connector connector)
        { if (!connector.AllRefs.IsEmpty)
            return IntConstants.GetInt(95108); return IntConstants.GetInt(95112); }

        public static Func<Connector, int> ConnectorOwnerIdSelector;
        
        internal int GetConnectorOwnerId(Connector connector)
        { return connector.Id; }

        public static Func<KeyValuePair<string, Autodesk.Revit.DB.Electrical.ConduitSizes>, IEnumerable<Autodesk.Revit.DB.Electrical.ConduitSize>> ConduitSizeExpander;

        /// <summary>
        /// The sizes are the entry's value itself, read from this method's copy of the pair.
        /// </summary>
        internal IEnumerable<Autodesk.Revit.DB.Electrical.ConduitSize> ExpandConduitSizes(KeyValuePair<string, Autodesk.Revit.DB.Electrical.ConduitSizes> entry)
        { return entry.Value; }
        
        public static Func<Connector, bool> ConnectorSystemCheck;
        
        /// <summary>
        /// Same property and 0-or-1 pattern as IsPrimary, with its own pair of constants.
        /// </summary>
        internal bool IsSystemConnector(Connector connector)
        { return (((int)connector.Shape == IntConstants.GetInt(95116)) ? 1 : 0) == IntConstants.GetInt(95120); }
        
        public static Func<Connector, bool> ConnectorInsulationCheck;
        
        /// <summary>
        /// A new Domain array is built on every call, with its length taken from a constant. Only
        /// one slot is assigned below; any other slot keeps Domain's zero value and still takes
        /// part in the Contains test.
        /// </summary>
        internal bool IsInsulationConnector(Connector connector)
        { Domain domain = connector.Domain; Domain[] domains = new Domain[IntConstants.GetInt(95124)];
            domains[IntConstants.GetInt(95128)] = (Domain)IntConstants.GetInt(95132);
            // As in IsPrimary, the 0-or-1 result is compared with a constant, so a domain match
            // does not necessarily mean true.
            return (domains.Contains(domain) ? 1 : 0) == IntConstants.GetInt(95136); }

        public static Func<Connector, bool> ConnectorDirectionCheck;
        
        internal bool IsDirectionMatch(Connector connector)
        { return (ElementQueries.CheckConnectorDirection(connector) ? 1 : 0) == IntConstants.GetInt(95140); }

        public static Func<Connector, bool> ConnectorFlagCheck;
        
        /// <summary>
        /// A direct comparison of the same connector property, without the 0-or-1 step, so a match
        /// always yields true.
        /// </summary>
        internal bool IsFlagged(Connector connector)
        { return (int)connector.Shape == IntConstants.GetInt(95144); }
        
        public static Func<Connector, bool> ConnectorRoundCheck;
        
        internal bool IsRound(Connector connector)
        { return (int)connector.Shape == IntConstants.GetInt(95164); }
        
        public static Func<Connector, int> ConnectorShapeSelector;
        
        internal int GetShape(Connector connector)
        { return connector.Id; }


        public static Func<Connector, bool> ConnectorSpecialCheck;
        
        public static Func<IList<Connector>, bool> ConnectorListPairCheck;
        
        /// <summary>
        /// Two connectors are picked from the list by looked-up indexes, and the Z axes of their
        /// coordinate systems are compared within a double tolerance. The list must hold an entry
        /// at each of those indexes.
        /// </summary>
        internal bool IsListPairParallel(IList<Connector> connectors)
        { return ElementQueries.IsParallelOrAntiParallel(connectors[IntConstants.GetInt(95168)].CoordinateSystem.BasisZ,
                    connectors[IntConstants.GetInt(95172)].CoordinateSystem.BasisZ, IntConstants.GetDouble(95176)); }

        public static Func<Connector, bool> ConnectorLoopCheck;

        public static Func<FabricationService, int> FabricationServiceCountSelector;

        public static Func<FabricationService, string> FabricationServiceNameSelector;

        public static Func<ValueTuple<int, int, FabricationServiceButton>, FabricationServiceButton> FabricationButtonSelector;

        public static Func<FabricationServiceButton, bool> FabricationButtonEnabledCheck;

        public static Func<ValueTuple<int, int, FabricationServiceButton>, FabricationServiceButton> FabricationButtonPairSelector;

        public static Func<FabricationServiceButton, bool> FabricationButtonVisibleCheck;

        public static Func<ValueTuple<FabricationServiceButton, int>, bool> FabricationButtonIndexCheck;

        public static Func<FabricationAncillaryUsage, bool> AncillaryUsageCheck;
        
        public static Func<FabricationAncillaryUsage, double> AncillaryUsageLengthSelector;
        
        public static Func<ProviderSlotRecord, IEnumerable<XYZ>> PointSequenceSelector;

        public static Func<XYZ, double> PointXSelector;

        public static Func<XYZ, double> PointYSelector;

        public static Func<XYZ, double> PointZSelector;

        public static Func<UV, double> UVUSelector;

        public static Func<UV, double> UVVSelector;

        public static Func<Category, bool> CategoryVisibleCheck;

        public static Func<Category, BuiltInCategory> CategoryBuiltInSelector;

        public static Func<Category, Category> CategoryParentSelector;

        public static Func<Category, BuiltInCategory> CategoryBuiltInIdSelector;

        public static Func<BuiltInCategory, ElementCategoryFilter> CategoryFilterFromBuiltInId;


        public static Func<string, string> NameNormalizer;

        public static Func<Parameter, ElementId> ParameterIdSelector;
        
        public static Func<FilteredElementCollector, FilteredElementCollector> CollectorRefiner;

        public static Func<FilteredElementCollector, FilteredElementCollector> CollectorSorter;

        public static Func<IEnumerable<ElementId>, IEnumerable<ElementId>> ElementIdSequenceSelector;

        public static Func<ParameterBindingEntry, bool> ParameterDefinitionCheck;

        public static Func<Definition, bool> DefinitionNameCheck;

        public static Func<ParameterBindingEntry, bool> ParameterReadOnlyCheck;

        public static Func<ParameterBindingEntry, string> ParameterNameSelector;

        public static Func<ParameterBindingEntry, bool> ParameterSharedCheck;

        public static Func<Category, bool> CategoryAllowedCheck;

        public static Func<string, bool> StringMatchCheck;

        public static Func<string, string> StringKeySelector;

        public static Func<Parameter, bool> ParameterValueCheck;

        public static Func<ValueTuple<string, string>, string> PairFirstSelector;

        public static Func<ValueTuple<string, string>, string> CachedKeySelector;

        public static Func<IGrouping<string, ValueTuple<string, string>>, ValueTuple<string, string>> GroupFirstPairSelector;

        public static Func<Element, ElementId> ElementTypeIdSelector;

        public static Func<FillPatternElement, bool> FillPatternCheck;

        public static Func<ViewFamilyType, bool> ViewFamilyTypeCheck;

        public static Func<ScheduleSheetInstance, ElementId> ScheduleSheetIdSelector;

    }
}
}
