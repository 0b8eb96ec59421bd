using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal abstract class AssemblyCommandBase : CommandBase
    {
        protected abstract bool IsEligible(Autodesk.Revit.DB.Element element);

        protected AssemblyCommandBase()
        {
        }

        protected override string ButtonText
        {
            get
            {
                return ResourceStringProvider.GetString(24218);
            }
        }

        protected override string ToolTip
        {
            get
            {
                return ResourceStringProvider.GetString(24243);
            }
        }

        protected System.Collections.Generic.List<Autodesk.Revit.DB.Element> CollectRelatedElements(System.Collections.Generic.List<Autodesk.Revit.DB.Element> elements)
        {
            // Connectivity is judged only against the ids passed in. Elements added below never
            // join this set.
            var excludedIds = CollectionHelper.ToHashSet<Autodesk.Revit.DB.ElementId>(elements.Select(element => ElementIdAccessor.GetId(element)));
            // Ids gathered here are dropped from the result.
            var includedIds = IdSetFactory.Create();
            var additionalElements = Garlic.Create();
            foreach (var element in elements)
            {
                if (IsEligible(element))
                {
                    // An eligible element is dropped when none of its connections lead into the
                    // set and, for a family instance, its host is outside the set too.
                    if (CollectionHelper.None<Autodesk.Revit.DB.Element>(ElementRelations.GetConnected(element, ConnectorFilterCache.Predicate), connected => IdSetOps.Contains(excludedIds, ElementIdAccessor.GetId(connected))))
                    {
                        var familyInstance = FamilyInstanceCaster.AsFamilyInstance(element);
                        if (familyInstance != null)
                        {
                            Autodesk.Revit.DB.Element host = InstanceHolder002.Get(familyInstance);
                            // With no host, the fallback id from ElementIdHolder is tested
                            // instead.
                            if (IdSetOps.Contains(excludedIds, host == null ? ElementIdHolder.Id : ElementIdAccessor.ResolveId(host)))
                            {
                                continue;
                            }
                        }

                        IdSetAdder.Add(includedIds, ElementIdAccessor.GetId(element));
                    }
                }
                else
                {
                    // A non-eligible element pulls in its connected neighbours. An eligible
                    // neighbour comes in only when every one of its own connections is already in
                    // the set. Other neighbours depend on a configured flag.
                    ElementListOps.AddRange(additionalElements, ElementRelations.GetConnected(element, ConnectorFilterCache.Predicate).Where(connected =>
                    {
                        if (IdSetOps.Contains(excludedIds, ElementIdAccessor.GetId(connected)))
                        {
                            return ResourceReader.ReadInt32(88036) != 0;
                        }

                        if (IsEligible(connected))
                        {
                            return CollectionHelper.None<Autodesk.Revit.DB.Element>(ElementRelations.GetConnected(connected, ConnectorFilterCache.Predicate), other => !IdSetOps.Contains(excludedIds, ElementIdAccessor.GetId(other)));
                        }

                        return ResourceReader.ReadInt32(88040) != 0;
                    }));
                }
            }

            // This adds to the caller's list in place, and repeated neighbours are not merged.
            ElementListOps.AddRange(elements, additionalElements);
            return elements.Where(element => !IdSetOps.Contains(includedIds, ElementIdAccessor.GetId(element))).ToList();
        }

        protected override Autodesk.Revit.UI.Result Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            var uiApplication = AvatarCards.GetApplication(commandData);
            var uiDocument = ActiveDocumentAccessor.GetUiDocument(uiApplication);
            var document = ServiceHolder051.GetDocument(uiDocument);
            var activeView = SignalRelay.GetActiveView(document);
            var predicates = PredicateArrayFactory.Create(ResourceReader.ReadInt32(6172));
            // This filter slot matches assemblies.
            predicates[ResourceReader.ReadInt32(6176)] = element => element is Autodesk.Revit.DB.AssemblyInstance;
            var selectionFilter = new ElementSelectionFilter(predicates);
            var pickFilter = ReferencedTypeC.Evaluate(uiDocument) ? selectionFilter : SettingsAccessor.Get(SettingsFactory.Create()).CreateSelectionFilter();
            // Visible ids are read before the transaction starts, so the isolation below keeps
            // exactly what the view showed when the command began.
            var visibleIds = CollectorIdReader.ToElementIds(CollectorFilter.Apply(CollectorFactory.Create(document, ElementIdAccessor.GetId(activeView))));
            IEnumerable<Autodesk.Revit.DB.Element> selected;
            if (!SelectionHelper.TrySelect(selectionFilter, uiDocument, true, ResourceStringProvider.GetString(24457), out selected, null, ResourceReader.ReadInt32(6184) != 0))
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            // Cast throws if the selection holds anything but assembly instances. On this
            // condition the user must confirm before continuing.
            if (selected.Cast<Autodesk.Revit.DB.AssemblyInstance>().Any(assembly => ElementIdCheck.Evaluate(AssemblyInstanceReader.GetLinkedId(assembly)) == (ResourceReader.ReadInt32(88048) != 0)))
            {
                if (Dialogs.Confirm(ResourceStringProvider.GetString(24530), ResourceStringProvider.GetString(2386)))
                {
                    AssemblyHistory.Confirm();
                }
                else
                {
                    return Autodesk.Revit.UI.Result.Cancelled;
                }
            }

            var assemblyInstance = AssemblyCaster.AsAssemblyInstance(selected.First());
            // Current members are read before any change and then offered as the preselection.
            var originalMembers = SingletonHolder092.GetMemberIds(assemblyInstance).Select(document.GetElement).ToList();

            Autodesk.Revit.DB.Transaction transaction = TransactionFactory.Create(document, TransactionName);
            try
            {
                TransactionRunner.Start(transaction);
                ViewIsolation.Isolate(activeView, visibleIds);
                var preselected = originalMembers.Select(member => ReferenceFactory.Create(member)).ToList();

                List<Autodesk.Revit.DB.Element> pickedElements;

                try
                {
                    pickedElements = SelectionPicker.PickObjects(SelectionAccessor.Get(uiDocument), Autodesk.Revit.UI.Selection.ObjectType.Element, pickFilter, ResourceStringProvider.GetString(24880), preselected).Select(reference => ReferenceIdReader.GetElementId(reference)).Select(document.GetElement).ToList();
                }
                catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                {
                    // Each return inside the transaction resets the temporary isolation first.
                    // This path leaves the transaction uncommitted for the finally block to
                    // dispose.
                    ViewModeReset.Disable(activeView, Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                    return Autodesk.Revit.UI.Result.Cancelled;
                }

                if (CollectionHelper.None<Autodesk.Revit.DB.Element>(pickedElements))
                {
                    // An empty pick dissolves the edited assembly and commits that change, yet the
                    // command reports Failed.
                    AssemblyOps.Disassemble(assemblyInstance);

                    ViewModeReset.Disable(activeView, Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                    TransactionRunner.Commit(transaction);

                    return Autodesk.Revit.UI.Result.Failed;
                }

                var selectedAssemblies = pickedElements.OfType<Autodesk.Revit.DB.AssemblyInstance>().ToArray();
                var selectedAssemblyIds = CollectionHelper.ToHashSet<Autodesk.Revit.DB.ElementId>(ElementRelations.GetIds(selectedAssemblies));

                // Picked elements are expanded to their dependents and made unique by id before
                // members of picked assemblies are appended.
                pickedElements = SequenceHelper.DistinctBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.ElementId>(pickedElements.Where(element => IdSetOps.Contains(selectedAssemblyIds, ElementIdAccessor.GetId(element)) == (ResourceReader.ReadInt32(88056) != 0)).SelectMany(element => ElementRelations.GetDependents(element, ResourceReader.ReadInt32(88052) != 0)), element => ElementIdAccessor.GetId(element)).ToList();

                foreach (var selectedAssembly in selectedAssemblies)
                {
                    ElementListOps.AddRange(pickedElements, SingletonHolder092.GetMemberIds(selectedAssembly).Select(document.GetElement));
                    // Members of each picked assembly join the pick, and that assembly is
                    // dissolved.
                    AssemblyOps.Disassemble(selectedAssembly);
                }

                pickedElements = CollectRelatedElements(pickedElements);
                var touchedAssemblies = Holder037.Create();
                AssemblyListOps.Add(touchedAssemblies, assemblyInstance);
                // This names the same list, so the edited assembly is recorded too when it is
                // pinned.
                var changedAssemblies = touchedAssemblies;

                // Picked elements still owned by another assembly are grouped by that owner. Each
                // owner is rebuilt before the edited assembly gets its new members below.
                foreach (var group in pickedElements.Where(element => ElementRelations.IsValidId(AssemblyIdAccessor.GetAssemblyId(element))).Where(element => ElementIdOperator.Apply(AssemblyIdAccessor.GetAssemblyId(element), ElementIdAccessor.GetId(assemblyInstance))).GroupBy(element => AssemblyIdAccessor.GetAssemblyId(element)))
                {
                    var associatedIds = CollectionHelper.ToHashSet<Autodesk.Revit.DB.ElementId>(group.Select(element => ElementIdAccessor.GetId(element)));
                    var otherAssembly = AssemblyCaster.AsAssemblyInstance(Token105.GetElement(document, GroupKeyReader.GetKey(group)));

                    // Only members the pick filter allows and that are not being moved stay with
                    // the owner.
                    var remainingMembers = CollectRelatedElements(SingletonHolder092.GetMemberIds(otherAssembly).Select(document.GetElement).Where(pickFilter.AllowElement).Where(member => !IdSetOps.Contains(associatedIds, ElementIdAccessor.GetId(member))).ToList());
                    if (remainingMembers.Any())
                    {
                        AssemblyMembership.Apply(otherAssembly, ElementRelations.GetIds(remainingMembers).ToList());
                        AssemblyListOps.Add(changedAssemblies, otherAssembly);
                    }
                    else
                    {
                        // An owner left with no members is dissolved rather than kept empty.
                        AssemblyOps.Disassemble(otherAssembly);
                    }
                }

                AssemblyMembership.Apply(assemblyInstance, pickedElements.Select(element => ElementIdAccessor.GetId(element)).ToList());
                ViewModeReset.Disable(activeView, Autodesk.Revit.DB.TemporaryViewMode.TemporaryHideIsolate);
                // History is written only after a successful commit, and only for pinned
                // assemblies.
                if (TransactionRunner.Commit(transaction) == Autodesk.Revit.DB.TransactionStatus.Committed)
                {
                    SequenceHelper.ForEach<Autodesk.Revit.DB.AssemblyInstance>(changedAssemblies.Where(assembly => AssemblyState.IsPinned(assembly)), RecordAssembly);
                }
            }
            finally
            {
                if (transaction != null)
                {
                    Disposer.Dispose(transaction);
                }
            }

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        private void RecordAssembly(Autodesk.Revit.DB.AssemblyInstance assembly)
        {
            // Each entry stores the current user setting, the assembly id and name, and the
            // command's transaction name.
            RecordStore<AssemblyHistory.Entry> store = RecordStoreFactory.Create();
            var entry = new AssemblyHistory.Entry();
            EntryUserSetter.Set(entry, SettingsAccessor.Get(SettingsFactory.Create()).GetCurrentValue());
            EntryIdSetter.Set(entry, ElementIdAccessor.GetId(assembly));
            EntryNameSetter.Set(entry, AssemblyNameReader.GetName(assembly));
            EntryCommandSetter.Set(entry, TransactionName);
            store.Save(entry);
        }
    }
}
