/*
 * Gathers small predicates, selectors and projections over Revit API objects, written as instance
 * methods so they can be passed as delegates to LINQ queries and element filters. DelegateCache
 * projects services, fabrication buttons, ancillaries, points, categories, parameter binding
 * entries and view elements. Each nested filter class stores one value in a public field and
 * compares candidates against it, so that field must be set before the method is handed out as a
 * delegate. Several tests compare against integers and text looked up by key in IntConstants and
 * ResourceStrings, so their outcome depends on those tables.
 */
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
				// Compares the enum's underlying integer with a value from the constant table, so
				// the match rests on that number rather than on a named ConnectorType member.
				return (int)connector.ConnectorType == IntConstants.GetInt(95184);
			}

			internal int GetServiceStatus(FabricationService service)
			{
				return service.ServiceId;
			}

			/// <summary>
			/// If the marker text is absent, IndexOf gives -1, so the substring starts one before
			/// the offset; a start past the end of Name makes Substring throw
			/// ArgumentOutOfRangeException.
			/// </summary>
			internal string GetServiceDescription(FabricationService service)
			{
				// Finds where the looked-up marker text starts in the service text, moves past it
				// by a fixed offset and trims the rest. An empty char array is passed as the trim
				// set.
				return service.Name.Substring(service.Name.IndexOf(ResourceStrings.GetString(5178), StringComparison.Ordinal) + IntConstants.GetInt(95188)).Trim(Array.Empty<char>());
			}

			internal FabricationServiceButton GetButtonItem((int, int, FabricationServiceButton) entry)
			{
				return entry.Item3;
			}

			internal bool IsButtonEnabled(FabricationServiceButton entry)
			{
				return entry.IsEnabled;
			}

			/// <summary>
			/// Same projection as GetButtonItem; both drop the two integer items of the tuple.
			/// </summary>
			internal FabricationServiceButton GetButtonFromTuple((int, int, FabricationServiceButton) entry)
			{
				return entry.Item3;
			}

			internal bool IsButtonVisible(FabricationServiceButton button)
			{
				return button.IsEnabled;
			}

			/// <summary>
			/// Keeps pairs whose button slot is filled; the integer item plays no part.
			/// </summary>
			internal bool HasButton((FabricationServiceButton, int) pair)
			{
				return pair.Item1 != null;
			}

			/// <summary>
			/// Builds a new array on every call, taking its length, its indices and the two stored
			/// types from the constant table, then tests membership of item.Type; any slot left
			/// unassigned keeps the default enum value, which then also counts as supported.
			/// </summary>
			internal bool IsAncillaryTypeSupported(FabricationAncillaryUsage item)
			{
				FabricationAncillaryType[] supportedTypes = new FabricationAncillaryType[IntConstants.GetInt(95192)];
				supportedTypes[IntConstants.GetInt(95196)] = (FabricationAncillaryType)IntConstants.GetInt(95200);
				supportedTypes[IntConstants.GetInt(95204)] = (FabricationAncillaryType)IntConstants.GetInt(95208);
				return Enumerable.Contains<FabricationAncillaryType>(supportedTypes, item.Type);
			}

			internal double GetAncillaryValue(FabricationAncillaryUsage item)
			{
				return item.Quantity;
			}

			/// <summary>
			/// Wraps the record in a PointConversionContext and then reads the points back through
			/// it; whether the sequence is lazy depends on GetPoints.
			/// </summary>
			internal IEnumerable<XYZ> GetPointCoordinates(ProviderSlotRecord record)
			{
				ElementQueries.PointConversionContext context = new ElementQueries.PointConversionContext();
				context.record = record;
				return context.record.GetPoints();
			}

			internal double GetXCoordinate(XYZ point)
			{
				return point.X;
			}

			internal double GetYCoordinate(XYZ point)
			{
				return point.Y;
			}

			internal double GetZCoordinate(XYZ point)
			{
				return point.Z;
			}

			internal double GetUCoordinate(UV point)
			{
				return point.U;
			}

			internal double GetVCoordinate(UV point)
			{
				return point.V;
			}

			internal bool IsCategoryAllowed(Category category)
			{
				return category.AllowsBoundParameters;
			}

			/// <summary>
			/// Resolves through ElementQueries.GetBuiltInCategory, unlike GetBuiltInCategoryId
			/// below, which casts the raw integer id.
			/// </summary>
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
				// The cast checks nothing, so an id with no matching member yields an unnamed enum
				// value.
				return (BuiltInCategory)category.Id.IntegerValue;
			}

			internal ElementCategoryFilter CreateCategoryFilter(BuiltInCategory builtInCategory)
			{
				return new ElementCategoryFilter(builtInCategory);
			}

			internal string GetStringIdentity(string name)
			{
				return name;
			}

			internal ElementId GetParameterElementId(Parameter parameter)
			{
				return parameter.Id;
			}

			/// <summary>
			/// Keeps only instances, not types; Revit applies the filter to the collector passed in
			/// and returns that same collector.
			/// </summary>
			internal FilteredElementCollector GetCollectorIdentity(FilteredElementCollector collector)
			{
				return collector.WhereElementIsNotElementType();
			}

			internal FilteredElementCollector ApplyCollectorFilter(FilteredElementCollector collector)
			{
				return collector.WhereElementIsElementType();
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
			/// The definition is ignored; the result depends only on one table constant, so every
			/// input gets the same answer.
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
				return item.ParameterName;
			}

			/// <summary>
			/// Turns the emptiness of GroupName into 1 or 0 and compares that with a table
			/// constant; for example, a constant of 0 would keep the entries that have a group
			/// name.
			/// </summary>
			internal bool IsStandardFamily(ParameterBindingEntry item)
			{
				return (string.IsNullOrEmpty(item.GroupName) ? 1 : 0) == IntConstants.GetInt(95216);
			}

			internal bool IsCategoryValid(Category item)
			{
				return item.AllowsBoundParameters;
			}

			internal bool IsNameValid(string item)
			{
				// Uses the same 1-or-0 emptiness comparison as IsStandardFamily, here on a plain
				// string.
				return (string.IsNullOrEmpty(item) ? 1 : 0) == IntConstants.GetInt(95220);
			}

			internal string GetNameText(string item)
			{
				return item;
			}

			/// <summary>
			/// Like HasNonZeroFlag, the parameter is ignored and a single constant decides the
			/// result.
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
			/// Returns the group element that comes first when the (d, p) pairs are ordered by their
			/// p item.
			/// </summary>
			internal (string, string) ResolveGroupElement(IGrouping<string, (string d, string p)> group)
			{
				IGrouping<string, (string d, string p)> arg = group;
				// The key selector is built once and stored in CachedKeySelector; the null check
				// means only the first call creates it.
				Func<ValueTuple<string, string>, string> keySelector = CachedKeySelector;
				if (keySelector == null)
				{
					keySelector = (CachedKeySelector = new Func<ValueTuple<string, string>, string>(Instance.GetSecondItem));
				}
				// A GroupBy grouping is never empty, so First does not throw here; with the pairs
				// (a, "z") and (b, "m"), the result is (b, "m").
				return arg.OrderBy(keySelector).First();
			}

			internal string GetSecondItem((string d, string p) item)
			{
				return item.Item2;
			}

			internal bool IsFillPatternValid(FillPatternElement item)
			{
				// Fetches the fill pattern on every call and keeps only solid fills.
				return item.GetFillPattern().IsSolidFill;
			}

			internal bool IsViewFamilyOfType(ViewFamilyType item)
			{
				return IntConstants.GetInt(95228) == (int)item.ViewFamily;
			}

			internal ElementId GetScheduleSheetId(ScheduleSheetInstance instance)
			{
				return instance.ScheduleId;
			}

			internal bool IsNamedCategory(BuiltInCategory category)
			{
				// Searches the enum member's name text for a looked-up substring, using an
				// ordinal, case-sensitive Contains.
				return category.ToString().Contains(ResourceStrings.GetString(200271));
			}

			internal bool IsOtherNamedCategory(BuiltInCategory category)
			{
				return category.ToString().Contains(ResourceStrings.GetString(270500));
			}
		}

		private sealed class PlanarFaceFilter
		{
			/// <summary>
			/// Direction that face normals are tested against; it must be set before IsFaceOnPlane
			/// runs.
			/// </summary>
			public XYZ target;

			internal bool IsFaceOnPlane(PlanarFace face)
			{
				// The face passes when its normal is parallel to target within the given
				// tolerance.
				return ElementQueries.IsCloseToParallel(face.FaceNormal, this.target, IntConstants.GetDouble(95232));
			}
		}

		private sealed class ConnectorMatcher
		{
			public Connector connector;

			/// <summary>
			/// Two connectors match when their owner elements share an id, whatever their own
			/// connector ids are.
			/// </summary>
			internal bool IsSameConnectorId(Connector other)
			{
				return this.connector.Owner.Id == other.Owner.Id;
			}
		}

		private sealed class ConnectorTypeFilter
		{
			public int expectedType;

			internal bool IsExpectedType(Connector connector)
			{
				// Compares the connector's Id number with expectedType, despite the field's name.
				return connector.Id == this.expectedType;
			}
		}

		private sealed class DocumentKeyFilter
		{
			public string documentTitle;

			internal bool HasTitle(System.Collections.Generic.KeyValuePair<string, Autodesk.Revit.DB.Document> entry)
			{
				// string.Equals is ordinal and case-sensitive here, and two null strings count as
				// equal.
				return string.Equals(entry.Key, this.documentTitle);
			}
		}

		private sealed class LinkedDocumentFilter
		{
			public Autodesk.Revit.DB.Document parentDocument;

			internal bool IsLinkedTo(RevitLinkInstance link)
			{
				// Matches links by document title only; GetLinkDocument returns null for an
				// unloaded link, and reading Title then throws.
				return string.Equals(link.GetLinkDocument().Title, this.parentDocument.Title);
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
				// Returns the first family whose name equals familyName, or null when none does.
				return Enumerable.FirstOrDefault<Family>(ElementQueries.GetFamilies(this.document), new Func<Family, bool>(this.MatchesFamilyName));
			}

			internal bool MatchesFamilyName(Family item)
			{
				return string.Equals(item?.Name, this.familyName);
			}

			internal void LoadFamily()
			{
				Family family;
				// When options are set, the overload taking IFamilyLoadOptions is used, so those
				// callbacks decide how an already loaded family is handled; neither the success
				// flag nor the family is passed back.
				if (this.loadOptions != null)
				{
					bool loaded = this.document.LoadFamily(this.familyPath, this.loadOptions, out family);
					return;
				}
				// Without options, the plain path overload is used.
				this.document.LoadFamily(this.familyPath, out family);
			}
		}

		private sealed class FamilySymbolNameFilter
		{
			public string symbolName;

			internal bool MatchesSymbolName(FamilySymbol element)
			{
				// A null element compares as a null name, so it matches only when symbolName is
				// also null.
				return string.Equals(element?.Name, this.symbolName);
			}
		}

		private sealed class FamilySymbolTargetFilter
		{
			public string targetSymbolName;

			internal bool MatchesTargetName(FamilySymbol symbol)
			{
				return string.Equals(symbol?.Name, this.targetSymbolName);
			}
		}

		private sealed class UniqueIdFilter<TElement> where TElement : Element
		{
			public HashSet<string> uniqueIds;

			internal bool ContainsUniqueId(TElement element)
			{
				// Looks up the element's Name, not its UniqueId; a null element leads to a null
				// lookup, which HashSet permits.
				return this.uniqueIds.Contains(element?.Name);
			}
		}

		[Serializable]
		private sealed class ElementNameSelector<T> where T : Element
		{
			/// <summary>
			/// Being static on a generic class, this field and Instance each have one separate slot
			/// per element type T.
			/// </summary>
			public static Func<T, string> nameSelector;

			public static readonly ElementQueries.ElementNameSelector<T> Instance = new ElementQueries.ElementNameSelector<T>();

			internal string GetName(T element)
			{
				return element?.Name;
			}
		}

		private sealed partial class ElementCopyContext<TElement> where TElement : Element
		{
			/// <summary>
			/// Shared state for one copy pass: a set of string keys, the source and target
			/// documents, and the copy options, all set directly on the public fields before use.
			/// </summary>
			public HashSet<string> existingIds;

			public Autodesk.Revit.DB.Document sourceDocument;

			public Autodesk.Revit.DB.Document targetDocument;

			public CopyPasteOptions copyOptions;
		}
	}
}
