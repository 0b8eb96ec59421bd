/*
 * Lets the user redefine which elements belong to an existing Revit assembly, and writes the
 * result back in one transaction. Execute asks for an assembly, isolates the elements that were
 * visible in the active view, and lets the user pick elements with the current members
 * preselected. Picked assemblies are broken up and their members merged in.
 * CollectRelatedElements, driven by the subclass's IsEligible test, adds or drops connected
 * elements, both for the new member set and for whatever remains of any other assembly that loses
 * members. After a successful commit, pinned assemblies that were changed are logged through
 * RecordAssembly.
 */
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal abstract class AssemblyCommandBase : CommandBase
    {
        /// <summary>
        /// Both the input elements and their connected elements are run through this test inside
        /// CollectRelatedElements.
        /// </summary>
        protected abstract bool IsEligible(Autodesk.Revit.DB.Element element);

        protected AssemblyCommandBase()
        {
        }

        protected override string ButtonText
        {
            get
            {
                return ResourceStrings.GetString(24218);
            }
        }

        protected override string ToolTip
        {
            get
            {
                return ResourceStrings.GetString(24243);
            }
        }

        /// <summary>
        /// Returns the input list, extended and trimmed by connectivity. The passed list is itself
        /// extended in place, so the caller's list also gains the added elements.
        /// </summary>
        protected System.Collections.Generic.List<Autodesk.Revit.DB.Element> CollectRelatedElements(System.Collections.Generic.List<Autodesk.Revit.DB.Element> elements)
        {
            // Holds the ids of the original input only, so every connection test below looks only
            // at what the caller passed, never at elements appended here.
            var excludedIds = new HashSet<Autodesk.Revit.DB.ElementId>(elements.Select(element => element.Id));
            var includedIds = new HashSet<Autodesk.Revit.DB.ElementId>();
            var additionalElements = new List<Autodesk.Revit.DB.Element>();
            foreach (var element in elements)
            {
                if (IsEligible(element))
                {
                    // An eligible element with no connection back into the input, and whose
                    // SuperComponent is not in the input either, is marked for removal. For
                    // example, an eligible element C that is alone in the input, with no
                    // connections and no host, lands in includedIds and is left out of the result.
                    if (!ElementRelations.GetConnected(element, ConnectorFilterCache.Predicate).Any(connected => excludedIds.Contains(connected.Id)))
                    {
                        var familyInstance = element as Autodesk.Revit.DB.FamilyInstance;
                        if (familyInstance != null)
                        {
                            Autodesk.Revit.DB.Element host = familyInstance.SuperComponent;
                            // With no host, the invalid element id is tested instead.
                            if (excludedIds.Contains(host == null ? Autodesk.Revit.DB.ElementId.InvalidElementId : host.Id))
                            {
                                continue;
                            }
                        }

                        // Ids added to includedIds are the ones dropped from the returned list.
                        includedIds.Add(element.Id);
                    }
                }
                else
                {
                    // For an element that is not eligible, its connected elements are gathered,
                    // and an eligible neighbour is kept only when every one of its own connections
                    // lies in the input. For example, input [A] with A connected to eligible B,
                    // and B connected only to A, gives [A, B]. Nothing here removes duplicates, so
                    // a neighbour reached from two inputs is added twice.
                    additionalElements.AddRange(ElementRelations.GetConnected(element, ConnectorFilterCache.Predicate).Where(connected =>
                    {
                        if (excludedIds.Contains(connected.Id))
                        {
                            return IntConstants.Get(88036) != 0;
                        }

                        if (IsEligible(connected))
                        {
                            return !ElementRelations.GetConnected(connected, ConnectorFilterCache.Predicate).Any(other => !excludedIds.Contains(other.Id));
                        }

                        return IntConstants.Get(88040) != 0;
                    }));
                }
            }

            elements.AddRange(additionalElements);
            // Removal matches by id, so it drops every copy of a marked element, including copies
            // that were just appended.
            return elements.Where(element => !includedIds.Contains(element.Id)).ToList();
        }

        protected override Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var uiApplication = commandData.Application;
            var uiDocument = uiApplication.ActiveUIDocument;
            var document = uiDocument.Document;
            var activeView = document.ActiveView;
            // Only one slot of the predicate array is filled; the rest stay null and are passed to
            // ElementSelectionFilter as they are.
            var predicates = new System.Predicate<Autodesk.Revit.DB.Element>[IntConstants.Get(6172)];
            // This filter slot matches assemblies.
            predicates[IntConstants.Get(6176)] = element => element is Autodesk.Revit.DB.AssemblyInstance;
            var selectionFilter = new ElementSelectionFilter(predicates);
            // In alternate mode the member pick reuses the assembly filter from the first prompt;
            // otherwise the filter comes from AssemblySettings.
            var pickFilter = EditorEventBinder.IsAlternateMode(uiDocument) ? selectionFilter : new AssemblySettings().CreateSelectionFilter();
            // Collected before the transaction starts, so the isolation below shows only the
            // non-type elements that were already visible in the active view.
            var visibleIds = new Autodesk.Revit.DB.FilteredElementCollector(document, activeView.Id).WhereElementIsNotElementType().ToElementIds();
            IEnumerable<Autodesk.Revit.DB.Element> selected;
            if (!ElementIteratorHelper.SelectElements(selectionFilter, uiDocument, true, ResourceStrings.GetString(24457), out selected, null, IntConstants.Get(6184) != 0))
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            // Cast throws InvalidCastException if anything selected is not an AssemblyInstance. If
            // any assembly's own AssemblyInstanceId gives the tested validity result, the user
            // must confirm first, and declining cancels before anything is changed.
            if (selected.Cast<Autodesk.Revit.DB.AssemblyInstance>().Any(assembly => ElementQueries.IsValid(assembly.AssemblyInstanceId) == (IntConstants.Get(88048) != 0)))
            {
                if (MessageBoxPresenter.Confirm(ResourceStrings.GetString(24530), ResourceStrings.GetString(2386)))
                {
                    AssemblyHistory.Confirm();
                }
                else
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
            }

            // Only the first selected assembly is edited, and its current members become the
            // preselection for the pick.
            var assemblyInstance = selected.First() as Autodesk.Revit.DB.AssemblyInstance;
            var originalMembers = assemblyInstance.GetMemberIds().Select(document.GetElement).ToList();

            // On the cancel path the transaction is disposed without Commit, which rolls back the
            // temporary isolation.
            Autodesk.Revit.DB.Transaction transaction = new Autodesk.Revit.DB.Transaction(document, TransactionName);
            try
            {
                transaction.Start();
                activeView.IsolateElementsTemporary(visibleIds);
                var preselected = originalMembers.Select(member => new Autodesk.Revit.DB.Reference(member)).ToList();

                List<Autodesk.Revit.DB.Element> pickedElements;

                try
                {
                    pickedElements = uiDocument.Selection.PickObjects(Autodesk.Revit.UI.Selection.ObjectType.Element, pickFilter, ResourceStrings.GetString(24880), preselected).Select(reference => reference.ElementId).Select(document.GetElement).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    activeView.DisableTemporaryViewMode(Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                // An empty pick disassembles the target and commits that change, yet the command
                // reports Failed.
                if (!pickedElements.Any())
                {
                    assemblyInstance.Disassemble();

                    activeView.DisableTemporaryViewMode(Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                    transaction.Commit();

                    return Autodesk.Revit.UI.Result.Failed;
                }

                var selectedAssemblies = pickedElements.OfType<Autodesk.Revit.DB.AssemblyInstance>().ToArray();
                var selectedAssemblyIds = new HashSet<Autodesk.Revit.DB.ElementId>(ElementQueries.GetIds(selectedAssemblies));

                // Each kept element is followed by its subcomponents when that constant is
                // nonzero. Duplicates by id are then dropped, keeping the first occurrence.
                pickedElements = pickedElements.Where(element => selectedAssemblyIds.Contains(element.Id) == (IntConstants.Get(88056) != 0))
                    .SelectMany(element => new[] { element }.Concat(IntConstants.Get(88052) != 0 && element is Autodesk.Revit.DB.FamilyInstance instance ? instance.GetSubComponentIds().Select(element.Document.GetElement) : Enumerable.Empty<Autodesk.Revit.DB.Element>()))
                    .GroupBy(element => element.Id).Select(g => g.First()).ToList();

                // Each picked assembly is replaced by its members and then dissolved, so its
                // contents join the target.
                foreach (var selectedAssembly in selectedAssemblies)
                {
                    pickedElements.AddRange(selectedAssembly.GetMemberIds().Select(document.GetElement));
                    selectedAssembly.Disassemble();
                }

                pickedElements = CollectRelatedElements(pickedElements);
                var touchedAssemblies = new List<Autodesk.Revit.DB.AssemblyInstance>();
                touchedAssemblies.Add(assemblyInstance);
                // changedAssemblies is the same list object as touchedAssemblies, so both start
                // out holding the target.
                var changedAssemblies = touchedAssemblies;

                // Picked elements that are still in another valid assembly are grouped by that
                // assembly. Each such assembly keeps only the members that pass pickFilter, are
                // not being moved, and survive CollectRelatedElements, and an assembly left with
                // none is disassembled. All of this runs before the target's SetMemberIds.
                foreach (var group in pickedElements.Where(element => ElementQueries.IsValid(element.AssemblyInstanceId)).Where(element => element.AssemblyInstanceId != assemblyInstance.Id).GroupBy(element => element.AssemblyInstanceId))
                {
                    var associatedIds = new HashSet<Autodesk.Revit.DB.ElementId>(group.Select(element => element.Id));
                    var otherAssembly = document.GetElement(group.Key) as Autodesk.Revit.DB.AssemblyInstance;

                    var remainingMembers = CollectRelatedElements(otherAssembly.GetMemberIds().Select(document.GetElement).Where(pickFilter.AllowElement).Where(member => !associatedIds.Contains(member.Id)).ToList());
                    if (remainingMembers.Any())
                    {
                        otherAssembly.SetMemberIds(ElementQueries.GetIds(remainingMembers).ToList());
                        changedAssemblies.Add(otherAssembly);
                    }
                    else
                    {
                        otherAssembly.Disassemble();
                    }
                }

                // The target's members become exactly the processed pick list, which replaces the
                // old set.
                assemblyInstance.SetMemberIds(pickedElements.Select(element => element.Id).ToList());
                activeView.DisableTemporaryViewMode(Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                if (transaction.Commit() == Autodesk.Revit.DB.TransactionStatus.Committed)
                {
                    // Logging happens only after Commit reports Committed, and only for pinned
                    // assemblies, including the target when it is pinned.
                    changedAssemblies.Where(assembly => assembly.Pinned).ForEach(RecordAssembly);
                }
            }
            finally
            {
                // Dispose runs on every exit, including the early returns inside the try.
                if (transaction != null)
                {
                    transaction.Dispose();
                }
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Builds one history entry per assembly, with the current AssemblySettings value as the
        /// user, plus the id's integer value, the name and the transaction name, and saves it
        /// through a new RecordStore.
        /// </summary>
        private void RecordAssembly(Autodesk.Revit.DB.AssemblyInstance assembly)
        {
            RecordStore<AssemblyHistory.Entry> store = new RecordStore<AssemblyHistory.Entry>();
            var entry = new AssemblyHistory.Entry();
            entry.User = new AssemblySettings().GetCurrentValue();
            entry.AssemblyId = assembly.Id.IntegerValue;
            entry.AssemblyName = assembly.Name;
            entry.Command = TransactionName;
            store.Save(entry);
        }
    }
}
