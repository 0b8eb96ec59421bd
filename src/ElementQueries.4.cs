using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace alleBex
{
	internal static partial class ElementQueries
	{
		internal sealed partial class DelegateCache
		{
			internal bool IsSpecifiedConnectorType(Connector connector)
			{
				// The connector type is compared as an int, so the constant must hold the
				// underlying enum value.
				return (int)ConnectorTypeReader.Invoke(connector) == IntConstants.GetInt(95184);
			}

			internal int GetServiceStatus(FabricationService service)
			{
				return ServiceIdReader.Invoke(service);
			}

			internal string GetServiceDescription(FabricationService service)
			{
				// Finds where the looked-up marker text starts in the service text, moves past it
				// by a fixed offset and passes the rest to TextTrimmer. An empty char array is
				// passed as the trim set.
				return TextTrimmer.Invoke(SelfHolder012.Invoke(StaticHolder112.Invoke(service), TextIndexFinder.Invoke(StaticHolder112.Invoke(service), ResourceStrings.GetString(5178)) + IntConstants.GetInt(95188)), Array.Empty<char>());
			}

			internal FabricationServiceButton GetButtonItem((int, int, FabricationServiceButton) entry)
			{
				return entry.Item3;
			}

			internal bool IsButtonEnabled(FabricationServiceButton entry)
			{
				return Formatter.Invoke(entry);
			}

			internal FabricationServiceButton GetButtonFromTuple((int, int, FabricationServiceButton) entry)
			{
				return entry.Item3;
			}

			internal bool IsButtonVisible(FabricationServiceButton button)
			{
				return Formatter.Invoke(button);
			}

			internal bool HasButton((FabricationServiceButton, int) pair)
			{
				return pair.Item1 != null;
			}

			internal bool IsAncillaryTypeSupported(FabricationAncillaryUsage item)
			{
				// The array is built on each call. The usage matches only when its ancillary type
				// equals one of the values stored in it.
				FabricationAncillaryType[] supportedTypes = AncillaryTypeArrayFactory.Create(IntConstants.GetInt(95192));
				supportedTypes[IntConstants.GetInt(95196)] = (FabricationAncillaryType)IntConstants.GetInt(95200);
				supportedTypes[IntConstants.GetInt(95204)] = (FabricationAncillaryType)IntConstants.GetInt(95208);
				return Enumerable.Contains<FabricationAncillaryType>(supportedTypes, InstanceHolder245.Invoke(item));
			}

			internal double GetAncillaryValue(FabricationAncillaryUsage item)
			{
				return AncillaryQuantityReader.Invoke(item);
			}

			internal IEnumerable<XYZ> GetPointCoordinates(ProviderSlotRecord record)
			{
				ElementQueries.PointConversionContext context = new ElementQueries.PointConversionContext();
				context.record = record;
				return context.record.GetPoints();
			}

			internal double GetXCoordinate(XYZ point)
			{
				return SelfInstanceHolder93.Invoke(point);
			}

			internal double GetYCoordinate(XYZ point)
			{
				return YCoordinateReader.Invoke(point);
			}

			internal double GetZCoordinate(XYZ point)
			{
				return InstanceHolder060.Invoke(point);
			}

			internal double GetUCoordinate(UV point)
			{
				return UCoordinateReader.Invoke(point);
			}

			internal double GetVCoordinate(UV point)
			{
				return Anchor063.Invoke(point);
			}

			internal bool IsCategoryAllowed(Category category)
			{
				return CategoryCheck.Invoke(category);
			}

			internal BuiltInCategory GetBuiltInCategoryOf(Category category)
			{
				return ElementQueries.GetBuiltInCategory(category);
			}

			internal Category GetCategoryIdentity(Category category)
			{
				return category;
			}

			internal BuiltInCategory GetBuiltInCategoryId(Category category)
			{
				return (BuiltInCategory)SingletonHolder0102.Invoke(CategoryIdReader.Invoke(category));
			}

			internal ElementCategoryFilter CreateCategoryFilter(BuiltInCategory builtInCategory)
			{
				return CategoryFilterFactory.Call(builtInCategory);
			}

			internal string GetStringIdentity(string name)
			{
				return name;
			}

			internal ElementId GetParameterElementId(Parameter parameter)
			{
				return ParameterIdReader.Invoke(parameter);
			}

			internal FilteredElementCollector GetCollectorIdentity(FilteredElementCollector collector)
			{
				return InstanceHolder0592.Invoke(collector);
			}

			internal FilteredElementCollector ApplyCollectorFilter(FilteredElementCollector collector)
			{
				return WillowBox.Invoke(collector);
			}

			internal IEnumerable<ElementId> GetElementIdentities(IEnumerable<ElementId> ids)
			{
				return ids;
			}

			internal bool IsFamilyLoaded(ParameterBindingEntry item)
			{
				return item.TryApplyToCategories();
			}

			/// <summary>
			/// The definition is ignored, so every input gets the same result from the constant.
			/// </summary>
			internal bool HasNonZeroFlag(Definition definition)
			{
				return IntConstants.GetInt(95212) != 0;
			}

			internal bool IsFamilyPlaceholder(ParameterBindingEntry item)
			{
				return item.TryApplyToCategories();
			}

			internal string GetFamilyName(ParameterBindingEntry item)
			{
				return BindingNameReader.Invoke(item);
			}

			internal bool IsStandardFamily(ParameterBindingEntry item)
			{
				// The empty test becomes 0 or 1 and is compared with a constant, so that constant
				// decides which state counts as standard.
				return (ComboSelectionReader.IsEmpty(BindingPathReader.Invoke(item)) ? 1 : 0) == IntConstants.GetInt(95216);
			}

			internal bool IsCategoryValid(Category item)
			{
				return CategoryCheck.Invoke(item);
			}

			internal bool IsNameValid(string item)
			{
				// The empty test becomes 0 or 1 and is compared with a constant, so that constant
				// decides whether an empty name passes.
				return (ComboSelectionReader.IsEmpty(item) ? 1 : 0) == IntConstants.GetInt(95220);
			}

			internal string GetNameText(string item)
			{
				return item;
			}

			/// <summary>
			/// The parameter is ignored, so every input gets the same result from the constant.
			/// </summary>
			internal bool HasParameterValue(Parameter parameter)
			{
				return IntConstants.GetInt(95224) != 0;
			}

			internal string GetFirstItem((string, string) pair)
			{
				return pair.Item1;
			}

			/// <summary>
			/// Returns the group element chosen by ViewSheetCaster.PickBy, with each (d, p) pair
			/// keyed on its p item.
			/// </summary>
			internal (string, string) ResolveGroupElement(IGrouping<string, (string d, string p)> group)
			{
				IGrouping<string, (string d, string p)> arg = group;
				// The key selector is created on the first call and stored in CachedKeySelector,
				// so later calls reuse the same delegate.
				Func<ValueTuple<string, string>, string> keySelector = CachedKeySelector;
				if (keySelector == null)
				{
					keySelector = (CachedKeySelector = new Func<ValueTuple<string, string>, string>(Instance.GetSecondItem));
				}
				return ViewSheetCaster.PickBy<ValueTuple<string, string>, string>(arg, keySelector);
			}

			internal string GetSecondItem((string d, string p) item)
			{
				return item.Item2;
			}

			internal bool IsFillPatternValid(FillPatternElement item)
			{
				return SolidFillReader.Invoke(FillPatternReader.Invoke(item));
			}

			internal bool IsViewFamilyOfType(ViewFamilyType item)
			{
				return IntConstants.GetInt(95228) == (int)ViewFamilyReader.Invoke(item);
			}

			internal ElementId GetScheduleSheetId(ScheduleSheetInstance instance)
			{
				return InstanceHolder562.Invoke(instance);
			}

			internal bool IsNamedCategory(BuiltInCategory category)
			{
				// Matches on the enum member's name text, not its numeric value.
				return TextContainsCheck.Invoke(category.ToString(), ResourceStrings.GetString(200271));
			}

			internal bool IsOtherNamedCategory(BuiltInCategory category)
			{
				// Matches on the enum member's name text, not its numeric value.
				return TextContainsCheck.Invoke(category.ToString(), ResourceStrings.GetString(270500));
			}
		}

		private sealed class PlanarFaceFilter
		{
			public XYZ target;

			internal bool IsFaceOnPlane(PlanarFace face)
			{
				// The face passes when the vector read from it is parallel to target within the
				// given tolerance.
				return ElementQueries.IsCloseToParallel(InstanceHolder0395.Invoke(face), this.target, IntConstants.GetDouble(95232));
			}
		}

		private sealed class ConnectorMatcher
		{
			public Connector connector;

			internal bool IsSameConnectorId(Connector other)
			{
				// Connectors match by comparing the ElementIds reached from each, not by object
				// reference.
				return ElementIdComparer.Call(Holder019.Invoke(SingletonHolder1075.Invoke(this.connector)), Holder019.Invoke(SingletonHolder1075.Invoke(other)));
			}
		}

		private sealed class ConnectorTypeFilter
		{
			public int expectedType;

			internal bool IsExpectedType(Connector connector)
			{
				return NutmegHolder.Invoke(connector) == this.expectedType;
			}
		}

		private sealed class DocumentKeyFilter
		{
			public string documentTitle;

			internal bool HasTitle(System.Collections.Generic.KeyValuePair<string, Autodesk.Revit.DB.Document> entry)
			{
				// The KeyValuePair is a struct and is passed by ref to the reader.
				return TextComparer.Call(InstanceHolder434.Call(ref entry), this.documentTitle);
			}
		}

		private sealed class LinkedDocumentFilter
		{
			public Autodesk.Revit.DB.Document parentDocument;

			internal bool IsLinkedTo(RevitLinkInstance link)
			{
				// A link matches when its document title compares equal to the parent document's
				// title.
				return TextComparer.Call(DocumentTitleReader.Invoke(InstanceHolder244.Invoke(link)), DocumentTitleReader.Invoke(this.parentDocument));
			}
		}

		private sealed class FamilyLoader
		{
			public Document document;

			public string familyName;

			public IFamilyLoadOptions loadOptions;

			public string familyPath;

			internal Family FindFamily()
			{
				// Returns null when no family in the document has the requested name.
				return Enumerable.FirstOrDefault<Family>(ElementQueries.GetFamilies(this.document), new Func<Family, bool>(this.MatchesFamilyName));
			}

			internal bool MatchesFamilyName(Family item)
			{
				return ComboSelectionReader.AreEqual(InstanceHolder09.Invoke(item), this.familyName);
			}

			internal void LoadFamily()
			{
				Family family;
				// The options overload is used only when loadOptions is set. Otherwise the plain
				// load call is made.
				if (this.loadOptions != null)
				{
					bool flag = Anchor045.Invoke(this.document, this.familyPath, this.loadOptions, out family);
					return;
				}
				FamilyLoadCall.Invoke(this.document, this.familyPath, out family);
			}
		}

		private sealed class FamilySymbolNameFilter
		{
			public string symbolName;

			internal bool MatchesSymbolName(FamilySymbol element)
			{
				return ComboSelectionReader.AreEqual(InstanceHolder09.Invoke(element), this.symbolName);
			}
		}

		private sealed class FamilySymbolTargetFilter
		{
			public string targetSymbolName;

			internal bool MatchesTargetName(FamilySymbol symbol)
			{
				return ComboSelectionReader.AreEqual(InstanceHolder09.Invoke(symbol), this.targetSymbolName);
			}
		}

		private sealed class UniqueIdFilter<TElement> where TElement : Element
		{
			public HashSet<string> uniqueIds;

			internal bool ContainsUniqueId(TElement element)
			{
				return Catalog.Invoke(this.uniqueIds, InstanceHolder09.Invoke(element));
			}
		}

		[Serializable]
		private sealed class ElementNameSelector<T> where T : Element
		{
			/// <summary>
			/// Static members of a generic class are separate for each closed type, so every T has
			/// its own nameSelector and Instance.
			/// </summary>
			public static Func<T, string> nameSelector;

			public static readonly ElementQueries.ElementNameSelector<T> Instance = new ElementQueries.ElementNameSelector<T>();

			internal string GetName(T element)
			{
				return InstanceHolder09.Invoke(element);
			}
		}

		private sealed partial class ElementCopyContext<TElement> where TElement : Element
		{
			public HashSet<string> existingIds;

			public Autodesk.Revit.DB.Document sourceDocument;

			public Autodesk.Revit.DB.Document targetDocument;

			public CopyPasteOptions copyOptions;
		}
	}
}
