/*
 * Nested helper classes that hold state for Revit parameter queries and bindings. They look up a
 * parameter on an element by built-in id or by definition, and collect a category's parameter ids
 * from a sample instance or type element, falling back to the category's filterable parameters.
 * They also filter ids by built-in or custom scope, match shared-parameter groups and definitions
 * by name, and bind or rebind definitions to category sets. Each class exposes public fields that
 * must be filled before its methods run, and matchers reach the application and binding map
 * through their Parent chain.
 */
using Talnelia.Autodesk.Revit.PublicDefinitions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        private sealed partial class BuiltInParameterLookup
        {
            internal Parameter FindParameter(Element element)
            {
                // A null element yields null instead of an exception, so callers can pass
                // unresolved elements straight through.
                if (element == null)
                {
                    return null;
                }
                return element.get_Parameter(ParameterId);
            }
        }

        private sealed class DefinitionParameterLookup
        {
            public InternalDefinition TargetDefinition;

            /// <summary>
            /// Uses the same null rule as FindParameter, but resolves the parameter from
            /// TargetDefinition rather than a built-in id.
            /// </summary>
            internal Parameter FindDefinedParameter(Element element)
            {
                if (element == null)
                {
                    return null;
                }
                return element.get_Parameter(TargetDefinition);
            }
        }

        private sealed class CategoryParameterFilter
        {
            public Document SourceDocument;
            public Category TargetCategory;
            public bool UseAllCategories;
            public ParameterScope Scope;

            /// <summary>
            /// The delegate narrows a fresh collector, for example to instances or types, before it
            /// is restricted to TargetCategory. Only the first matching element is sampled, and its
            /// parameters are mapped to their ids. The caller's found flag is only ever set to true
            /// here, never reset, so one hit in any call sticks.
            /// </summary>
            internal IEnumerable<ElementId> CollectElementIds(Func<FilteredElementCollector, FilteredElementCollector> refineCollector, ref bool found)
            {
                Element firstElement = refineCollector(new FilteredElementCollector(SourceDocument)).OfCategoryId(TargetCategory.Id).FirstElement();
                if (firstElement != null && firstElement.IsValidObject)
                {
                    found = true;
                    // Select is lazy, so the parameter ids are produced only when the caller
                    // enumerates this group, although found has already been set.
                    return firstElement.Parameters.Cast<Parameter>().Select(DelegateCache.Instance.GetParameterElementId);
                }
                return Enumerable.Empty<ElementId>();
            }

            /// <summary>
            /// Yields groups lazily, so found is checked only after the caller has pulled the
            /// earlier groups. For example, with Scope Instance|Type and no elements in the
            /// category, two empty groups are yielded first and then the filterable set. If either
            /// sample element exists, enumeration stops before the fallback.
            /// </summary>
            internal IEnumerable<IEnumerable<ElementId>> EnumerateElementIdGroups()
            {
                if (!UseAllCategories)
                {
                    bool found = false;
                    if (Scope.HasFlag(ParameterScope.Instance))
                    {
                        yield return CollectElementIds(DelegateCache.Instance.GetCollectorIdentity, ref found);
                    }
                    if (Scope.HasFlag(ParameterScope.Type))
                    {
                        yield return CollectElementIds(DelegateCache.Instance.ApplyCollectorFilter, ref found);
                    }
                    if (found)
                    {
                        yield break;
                    }
                }
                // Reached when UseAllCategories is set or no valid sample element was found. It
                // asks Revit for the parameters filterable on just this one category.
                yield return ParameterFilterUtilities.GetFilterableParametersInCommon(SourceDocument, new List<ElementId> { TargetCategory.Id });
            }

            /// <summary>
            /// Built-in parameters have negative ids. With BuiltIn scope, -1002 returns true. With
            /// Custom scope, 42 returns true. With only Custom, -5 returns false, because the
            /// Custom branch decides any id that reaches it.
            /// </summary>
            internal bool IsInScope(ElementId parameterId)
            {
                if (Scope.HasFlag(ParameterScope.BuiltIn) && parameterId.IntegerValue < 0)
                {
                    return true;
                }
                if (Scope.HasFlag(ParameterScope.Custom))
                {
                    return parameterId.IntegerValue >= 0;
                }
                return false;
            }
        }

        private sealed class SharedParameterContext
        {
            public Application RevitApp;
            public BindingMap Bindings;
        }

        private sealed class DefinitionGroupMatcher
        {
            public IGrouping<string, ParameterBindingEntry> Group;
            public SharedParameterContext Context;

            internal bool IsMatchingGroup(DefinitionGroup group)
            {
                // The comparison is ordinal and case-sensitive, so "Data" and "data" are different
                // groups.
                return string.Equals(group.Name, Group.Key);
            }
        }

        private sealed class DefinitionMatcher
        {
            public ParameterBindingEntry Candidate;
            public DefinitionGroupMatcher Parent;

            internal bool MatchesDefinition(Definition definition)
            {
                return string.Equals(definition.Name, Candidate.ParameterName);
            }

            internal bool MatchesCategory(Category category)
            {
                // Converts the Revit category to its BuiltInCategory before checking it against
                // the candidate entry.
                return Candidate.ContainsCategory(GetBuiltInCategory(category));
            }
        }

        private sealed class ParameterBinder
        {
            public ExternalDefinition Definition;
            public CategorySet Categories;
            public DefinitionMatcher Matcher;

            internal void AddCategory(Category category)
            {
                Categories.Insert(category);
            }

            /// <summary>
            /// Builds an instance binding over every category accumulated so far. It is inserted
            /// only when the definition is not yet in the map, so an existing binding is left as it
            /// is even if its categories differ.
            /// </summary>
            internal void EnsureBound()
            {
                InstanceBinding instanceBinding = Matcher.Parent.Context.RevitApp.Create.NewInstanceBinding(Categories);
                BindingMap parameterBindings = Matcher.Parent.Context.Bindings;
                if (!parameterBindings.Contains(Definition))
                {
                    if (!parameterBindings.Insert(Definition, instanceBinding))
                    {
                        // A refused insert is turned into an exception that names the parameter.
                        throw new InvalidOperationException(string.Format(Resources.RsCannotBindExtensibleParameter, Matcher.Candidate.ParameterName));
                    }
                }
            }
        }

        private sealed class BindingCategoryUpdater
        {
            public CategorySet Categories;
            public Document TargetDocument;
            public bool allMatch;
            public Definition TargetDefinition;
            public Binding BindingInfo;

            internal void AppendCategory(Category category)
            {
                Categories.Insert(category);
            }

            internal void ContainsCategory(Category category)
            {
                Categories.Insert(category);
            }

            internal Category GetCategory(BuiltInCategory builtInCategory)
            {
                return Category.GetCategory(TargetDocument, builtInCategory);
            }

            internal bool HasCategory(Category category)
            {
                return !Categories.Contains(category);
            }

            internal void RestrictToCategory(Category category)
            {
                // The &= keeps allMatch false once any insert has returned false.
                allMatch &= Categories.Insert(category);
            }

            internal void UpdateBinding()
            {
                // ReInsert replaces the definition's existing binding, and a false result clears
                // allMatch for the caller to inspect.
                allMatch &= TargetDocument.ParameterBindings.ReInsert(TargetDefinition, BindingInfo);
            }
        }

        private sealed class BuiltInCategoryFilter
        {
            public IEnumerable<BuiltInCategory> AllowedCategories;
            public bool allMatch;
            public CategorySet Categories;
            public Document TargetDocument;
            public Definition TargetDefinition;
            public Binding BindingInfo;

            internal bool IsAllowedCategory(Category category)
            {
                // Returns true for categories whose built-in value is not in AllowedCategories.
                return !AllowedCategories.Contains(GetBuiltInCategory(category));
            }

            internal void RestrictToCategory(Category category)
            {
                allMatch &= Categories.Insert(category);
            }

            internal void UpdateBinding()
            {
                // Same accumulation as in BindingCategoryUpdater: a single failed ReInsert leaves
                // allMatch false.
                allMatch &= TargetDocument.ParameterBindings.ReInsert(TargetDefinition, BindingInfo);
            }
        }

        private sealed partial class DefinitionListState
        {
            public List<Definition> Definitions;
            public int ProcessedCount;
            public Document TargetDocument;
        }
    }
}
