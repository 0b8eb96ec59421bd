/*
 * Helper classes for ElementQueries that each carry the fields a callback needs and expose that
 * callback as an instance method. They match definitions, parameters and schedule fields, collect
 * parameter values into tab-separated text, and hide, isolate or override elements in a view.
 * ParameterCollector passes each regex match to a new ElementParameterMatcher, which points back
 * to the collector and adds values to its results list. TemporaryHideContext likewise creates a
 * CategoryOverrideApplier that points back to it, so every id is overridden in the same view.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        private sealed partial class DefinitionListState
        {
            /// <summary>
            /// Walks Definitions in order, adding one of two constants to ProcessedCount depending
            /// on whether the document's parameter bindings contain the definition; an
            /// InternalDefinition is then also deleted from TargetDocument.
            /// </summary>
            internal void Scan()
            {
				// List<T>.Enumerator is a struct, so it is used through this one variable; a copy
				// would not advance and the loop would never end.
				List<Definition>.Enumerator enumerator = Definitions.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						Definition definition = enumerator.Current;
						// ProcessedCount is read before the branch and written once after it, so
						// each definition adds exactly one increment.
						int countBefore = ProcessedCount;
						int increment;
						if (!TargetDocument.ParameterBindings.Contains(definition))
						{
							increment = IntConstants.Get(95576);
						}
						else
						{
							increment = IntConstants.Get(95580);
						}
						ProcessedCount = countBefore + increment;
						// Only an InternalDefinition gives an element id to delete; other
						// definitions are counted but not deleted.
						InternalDefinition internalDefinition = definition as InternalDefinition;
						if (internalDefinition != null)
						{
							ICollection<ElementId> deletedIds = TargetDocument.Delete(internalDefinition.Id);
						}
					}
				}
				finally
				{
					enumerator.Dispose();
				}
            }
        }
		private sealed class DefinitionNameMatcher
		{
			public Definition definition;
			public DefinitionNameMatcher()
			{
			}
			/// <summary>
			/// Predicate over one captured definition, whose name is compared to the given name by
			/// string.Equals.
			/// </summary>
			internal bool NameEquals(string name)
			{
				return string.Equals(definition.Name, name);
			}
		}
		private sealed class ParameterCollector
		{
			public IEnumerable<Element> elements;
			public Talnelia.Autodesk.Revit.PublicDefinitions.ParameterScope scope;
			public Func<Parameter, bool> filter;
			public List<(string, string)> results;
			public bool includeUnits;
			public System.Text.StringBuilder output;

			public ParameterCollector()
			{
			}
			/// <summary>
			/// Each match is tried against every element, so one match can add several entries, one
			/// per element that has the parameter and passes filter.
			/// </summary>
			internal void CollectMatches(System.Text.RegularExpressions.Match match)
			{
				ElementQueries.ElementParameterMatcher matcher = new ElementQueries.ElementParameterMatcher();
				matcher.parent = this;
				matcher.match = match;
				CollectionHelper.ForEach<Element>(elements, new Action<Element>(matcher.TryAddParameter));
			}
			internal void AppendResult((string, string) entry)
			{
				// A null value becomes an empty string, so the line still ends right after the
				// tab.
				output.Append(entry.Item1).Append('\t').AppendLine(entry.Item2 ?? "");
			}
		}
		private sealed class ElementParameterMatcher
        {
            public System.Text.RegularExpressions.Match match;
            public ElementQueries.ParameterCollector parent;
            public ElementParameterMatcher()
            {
            }
            /// <summary>
            /// The lookup uses the normalized match text, but the stored entry keeps the raw match
            /// text; elements without the parameter in parent.scope, or whose parameter fails
            /// parent.filter, add nothing.
            /// </summary>
            internal void TryAddParameter(Element element)
            {
                Parameter parameter;
                if (ElementQueries.TryGetParameter(element, ElementQueries.NormalizeParameterName(match.Value), out parameter, parent.scope))
                {
                    if (parent.filter(parameter))
                    {
                        parent.results.Add((match.Value, ElementQueries.FormatParameterValue(parameter, parent.includeUnits)));
                    }
                }
            }
        }
		private sealed class ParameterNameFilter
		{
			public string name;

			public ParameterNameFilter()
			{
			}
			internal bool MatchesName(ParameterElement parameterElement)
			{
				return string.Equals(parameterElement?.Name, name);
			}
		}
		private sealed class TemporaryHideContext
		{
			public View view;

			public bool hideIsolate;

			public System.Collections.Generic.List<ElementId> elementIds;

			public bool applyOverrides;

			public TemporaryHideContext()
			{
			}
			internal void EnterTemporaryMode()
			{
				// Turns off the view's temporary view mode of the kind given by the constant.
				view.DisableTemporaryViewMode((TemporaryViewMode)IntConstants.Get(95584));
			}
			internal bool IsInView(Element element)
			{
				return element.CanBeHidden(view);
			}
			/// <summary>
			/// The two flags are independent; when both are set, elementIds are isolated first and
			/// then each gets one shared settings object with halftone and surface transparency
			/// taken from constants.
			/// </summary>
			internal void Apply()
			{
				if (hideIsolate)
				{
					view.IsolateElementsTemporary(elementIds);
				}
				if (applyOverrides)
				{
					ElementQueries.CategoryOverrideApplier applier = new ElementQueries.CategoryOverrideApplier();
					applier.parent = this;
					applier.settings = new OverrideGraphicSettings().SetHalftone(IntConstants.Get(95588) != 0).SetSurfaceTransparency(IntConstants.Get(95592));
					elementIds.ForEach(new Action<ElementId>(applier.ApplyTo));
				}
			}
		}
		private sealed class CategoryOverrideApplier
		{
			public OverrideGraphicSettings settings;

			public ElementQueries.TemporaryHideContext parent;

			public CategoryOverrideApplier()
			{
			}
			internal void ApplyTo(ElementId elementId)
			{
				parent.view.SetElementOverrides(elementId, settings);
			}
		}
		private sealed class ValidationContext
		{
			public View3D view3D;

			public ValidationContext()
			{
			}
			internal void Refresh()
			{
				// Regenerates the whole document that owns the 3D view, not just that view.
				view3D.Document.Regenerate();
			}
		}
		private sealed class ElementOverrideApplier
		{
			public View view;

			public OverrideGraphicSettings overrides;

			public Action<Element> action;

			public ElementOverrideApplier()
			{
			}
			internal void ApplyOverride(Element element)
			{
				view.SetElementOverrides(element.Id, overrides);
			}
		}
		/// <summary>
		/// Yields a schedule definition's fields by index, acting as both enumerable and
		/// enumerator; state records where MoveNext resumes.
		/// </summary>
		private sealed class ScheduleFieldEnumerator : IEnumerable<ScheduleField>, IEnumerable, IEnumerator<ScheduleField>, IDisposable, IEnumerator
		{
			private int state;

			private ScheduleField current;

			private int initialThreadId;

			private ScheduleDefinition definition;

			public ScheduleDefinition Definition;

			private int count;

			private int index;

			[System.Diagnostics.DebuggerHidden]
			public ScheduleFieldEnumerator(int state)
			{
				this.state = state;
				// The creating thread's id lets GetEnumerator reuse this instance only on that
				// thread.
				initialThreadId = Environment.CurrentManagedThreadId;
			}

			[System.Diagnostics.DebuggerHidden]
			void System.IDisposable.Dispose()
			{
			}

			bool System.Collections.IEnumerator.MoveNext()
			{
				int entryState = state;
				if (entryState == 0)
				{
					state = IntConstants.Get(95604);
					// The field count is read once on the first call, so fields added later are
					// not seen.
					count = definition.GetFieldCount();
					index = IntConstants.Get(95608);
				}
				else if (entryState == IntConstants.Get(95596))
				{
					state = IntConstants.Get(95620);
					index = index + IntConstants.Get(95624);
				}
				else
				{
					return IntConstants.Get(95600) != 0;
				}
				if (index < count)
				{
					current = definition.GetField(index);
					state = IntConstants.Get(95612);
					return IntConstants.Get(95616) != 0;
				}
				return IntConstants.Get(95628) != 0;
			}

			ScheduleField System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.ScheduleField>.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return current;
				}
			}

			[System.Diagnostics.DebuggerHidden]
			void System.Collections.IEnumerator.Reset()
			{
				// Restarting is not supported; call GetEnumerator again for a fresh pass.
				throw new NotSupportedException();
			}

			object System.Collections.IEnumerator.Current
			{
				[System.Diagnostics.DebuggerHidden]
				get
				{
					return current;
				}
			}

			[System.Diagnostics.DebuggerHidden]
			IEnumerator<ScheduleField> System.Collections.Generic.IEnumerable<Autodesk.Revit.DB.ScheduleField>.GetEnumerator()
			{
				ElementQueries.ScheduleFieldEnumerator enumerator;
				// Only a request in the expected state on the creating thread reuses this object;
				// any other request gets a new instance, so passes do not share index or state.
				if (state == IntConstants.Get(95632) && initialThreadId == Environment.CurrentManagedThreadId)
				{
					state = IntConstants.Get(95636);
					enumerator = this;
				}
				else
				{
					enumerator = new ElementQueries.ScheduleFieldEnumerator(IntConstants.Get(95640));
				}
				// MoveNext reads the private copy taken here, so Definition must be set before
				// enumeration starts.
				enumerator.definition = Definition;
				return enumerator;
			}

			[System.Diagnostics.DebuggerHidden]
			IEnumerator System.Collections.IEnumerable.GetEnumerator()
			{
				return ((System.Collections.Generic.IEnumerable<Autodesk.Revit.DB.ScheduleField>)this).GetEnumerator();
			}
		}
		private sealed class FieldLookupContext
		{
			public ElementId id;

			public FieldLookupContext()
			{
			}
			internal bool MatchesId(ScheduleField field)
			{
				return field.ParameterId == id;
			}
		}
		private sealed class SheetViewportLookup
		{
			public ViewSheet sheet;

			public SheetViewportLookup()
			{
			}
			internal ElementId GetViewportId(ElementId viewId)
			{
				// The id is resolved in the sheet's document and read as a Viewport, and that
				// viewport's ViewId is returned rather than the id passed in.
				return (sheet.Document.GetElement(viewId) as Viewport).ViewId;
			}
		}

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct FamilyTypeContext
		{
			public Document document;

			public ViewFamilyType familyType;
		}

		private static class DynamicCallSites
		{
			public static System.Runtime.CompilerServices.CallSite<Func<System.Runtime.CompilerServices.CallSite, object, object>> objectCall;

			public static System.Runtime.CompilerServices.CallSite<Func<System.Runtime.CompilerServices.CallSite, object, string>> stringCall;
		}

		[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto)]
		private struct ElementHolder
		{
			public Element element;
		}
	}
}
