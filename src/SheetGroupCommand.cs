using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.Attributes;
using alleBex.Core.Revit.Spooling;

namespace alleBex
{
    /// <summary>
    /// Manual transaction mode means Revit opens no transaction for this command, so every model
    /// change below has to happen inside the transaction started further down.
    /// </summary>
    [Regeneration(RegenerationOption.Manual), Transaction(TransactionMode.Manual)]
    class SheetGroupCommand : ExternalCommandBase
    {
        protected override string ButtonText
        {
            get { return ResourceStrings.GetString(19901); }
        }

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            UIDocument uiDocument = commandData.Application.ActiveUIDocument;
            Document document = uiDocument.Document;
            PreFabPackageProcessor.PackageParameter = ConfigurationHelper.LoadConfiguration<SpoolGenerationData>(document).PackageParameter;

            string packageName = null;
            Predicate<Element>[] packageFilters = PredicateArrayFactory.CreateArray(IntConstants.GetValue(5632));
            packageFilters[IntConstants.GetValue(5636)] = IsSelectableElement;
            var packageFilter = new ElementPredicateFilter(packageFilters);

            // The pick repeats until it yields an accepted set of package names. Cancelling a pick
            // ends the command at once.
            while (packageName == null)
            {
                if (!ElementIteratorHelper.PickElements(packageFilter, uiDocument, IntConstants.GetValue(5640) != 0, ResourceStrings.GetString(19991), out var selectedElements, null, IntConstants.GetValue(5644) != 0)) return (Result)IntConstants.GetValue(5648);

                // Distinct is deferred, so Count and First each enumerate the picked elements and
                // call GetName again.
                var packageNames = selectedElements.Select(PreFabPackageProcessor.GetName).Distinct();
                if (packageNames.Count() > IntConstants.GetValue(5652))
                {
                    MessageBoxPresenter.Show(ResourceStrings.GetString(20068), ResourceStrings.GetString(20268));
                }
                else
                {
                    packageName = packageNames.First();
                }
                // The selection is cleared after every attempt, accepted or rejected, so the next
                // prompt starts empty.
                ElementQueries.ClearSelection(Holder50.Invoke(uiDocument));
            }

            IPreFabPackage sourcePackage = IPreFabPackage.FindPackages(document, IntConstants.GetValue(5656) != 0, IntConstants.GetValue(5660) != 0, packageName)[IntConstants.GetValue(5664)];
            Element[] packageElements = PackageElementReader.Invoke(sourcePackage);
            AssemblyInstance[] assemblies = InstanceHolder196.Invoke(sourcePackage);
            Element[] sourceElements = sourcePackage.GetElements(IntConstants.GetValue(5668) != 0);

            Predicate<Element>[] elementFilters = PredicateArrayFactory.CreateArray(IntConstants.GetValue(5672));
            elementFilters[IntConstants.GetValue(5676)] = IsSelectableWithLocation;
            var elementFilter = new ElementPredicateFilter(elementFilters);
            // The package's current elements and assemblies are preselected, so the user edits the
            // existing membership instead of rebuilding it.
            List<Reference> preselected = packageElements.Concat(assemblies).Select(element => new Reference(element)).ToList();

            if (!ElementIteratorHelper.PickElements(elementFilter, uiDocument, IntConstants.GetValue(5680) != 0, ResourceStrings.GetString(20339), out var pickedElements, preselected, IntConstants.GetValue(5684) != 0)) return (Result)IntConstants.GetValue(5688);

            // The runner is reset before any step is queued below.
            GeneratorStepRunner.Reset();
            IPreFabPackage package = new IPreFabPackage(sourceElements.First());
            package.FindSheet(ViewSheetEnumerableHolder.ViewSheets);
            package.AddElements(pickedElements);
            // ToDictionary throws ArgumentException if two sheets resolve to the same name.
            Dictionary<string, ViewSheet> sheetsByName = IPreFabPackage.GetSheets(document, packageName).ToDictionary(sheet => PreFabPackageProcessor.GetName(sheet), sheet => sheet);

            // One transaction covers every change, including those made after the confirmation
            // dialogs. Declining a dialog skips only that group of changes.
            using (Transaction transaction = InstanceHolder1074.Call(document, ElementSetNameFormatter.Call(new SheetGroupCommand().DisplayName, ResourceStrings.GetString(3539), StaticHolder71.Invoke(package))))
            {
                transaction.Start();
                // The source package name is checked along with the picked elements' names. Nulls
                // are dropped and duplicates removed, so each name is looked up once.
                string[] names = ViewSheetCaster.WhereNotNull(ViewSheetCaster.Append(pickedElements.Select(PreFabPackageProcessor.GetName), packageName)).Distinct().ToArray();
                HashSet<ElementId> packageElementIds = ViewSheetCaster.ToHashSet(ElementQueries.GetIds(package.GetElements(IntConstants.GetValue(5692) != 0)));
                // Each source element is tested against the ids of the updated package before
                // processing.
                CollectionHelper.ForEach(sourceElements.Where(element => (Holder089.Invoke(packageElementIds, Holder019.Invoke(element)) ? 1 : 0) == IntConstants.GetValue(87812)), element => PreFabPackageProcessor.Process(element));
                package.Update(null, IntConstants.GetValue(5696) != 0);

                List<string> missingNames = new List<string>();
                Dictionary<string, IEnumerable<Element>> elementsByName = new Dictionary<string, IEnumerable<Element>>();
                for (int i = IntConstants.GetValue(5700); i < StringArrayLengthReader.GetLength(names); i += IntConstants.GetValue(5704))
                {
                    string name = names[i];
                    // A new collector runs for every name, so the cost grows with names times
                    // elements.
                    Element[] matches = SelfHolder065.Invoke(InstanceHolder0592.Call(CollectorFactory.Call(document)), ElementFilterProvider.Call()).Where(element => TextComparer.Call(PreFabPackageProcessor.GetName(element), name)).ToArray();

                    // A name with matches but no sheet lands in neither list and is ignored.
                    if (ViewSheetCaster.IsNullOrEmpty(matches))
                    {
                        missingNames.Add(name);
                    }
                    else if (sheetsByName.ContainsKey(name))
                    {
                        // Add cannot meet a duplicate key because the names are already distinct.
                        elementsByName.Add(name, matches);
                    }
                }

                if (missingNames.Any())
                {
                    if (MessageBoxPresenter.Confirm(ElementSetNameFormatter.Call(ResourceStrings.GetString(20448), CollectionHelper.Join(missingNames, ResourceStrings.GetString(4019)), ResourceStrings.GetString(20575)), ResourceStrings.GetString(2386)))
                    {
                        // Packages for the missing names are created only after the user confirms.
                        CollectionHelper.ForEach(missingNames.Select(missingName =>
                        {
                            IPreFabPackage group = new IPreFabPackage();
                            InstanceHolder10811.Invoke(group, missingName);
                            return group;
                        }), group => group.Apply(IntConstants.GetValue(87832) != 0));
                    }
                }

                if (elementsByName.Any())
                {
                    if (MessageBoxPresenter.Confirm(ElementSetNameFormatter.Call(ResourceStrings.GetString(20694), CollectionHelper.Join(elementsByName.Keys, ResourceStrings.GetString(4019)), ResourceStrings.GetString(20830)), ResourceStrings.GetString(2386)))
                    {
                        foreach (var entry in elementsByName)
                        {
                            IPreFabPackage sheetPackage = new IPreFabPackage();
                            InstanceHolder10811.Invoke(sheetPackage, entry.Key);
                            SheetParameterSetter.Invoke(sheetPackage, InstanceHolder09.Invoke(ElementQueries.GetSheetValue(sheetsByName[entry.Key])));
                            sheetPackage.AddElements(entry.Value);
                            StepCollection<GeneratorStepRunner.Step> steps = StepCollectionProvider.Call();
                            GeneratorStepRunner.Step step = new GeneratorStepRunner.Step();
                            StepPackageSetter.Invoke(step, sheetPackage);
                            steps.Add(step);
                        }
                    }
                }

                IvyHolder.Invoke(transaction);
            }

            return (Result)IntConstants.GetValue(5708);
        }

        /// <summary>
        /// This filter is used for the package pick. Null, invalid or filtered-out elements get the
        /// fallback result.
        /// </summary>
        private static bool IsSelectableElement(Element element)
        {
            if (element != null && ElementValidator.Call(element) && ElementFilterChecker.Invoke(ElementFilterProvider.Call(), element))
            {
                return (ComboSelectionReader.IsSelected(PreFabPackageProcessor.GetName(element)) ? 1 : 0) == IntConstants.GetValue(87816);
            }
            return IntConstants.GetValue(87820) != 0;
        }

        /// <summary>
        /// This filter is used for the element pick. It has the same fallback as
        /// IsSelectableElement but tests the element's id.
        /// </summary>
        private static bool IsSelectableWithLocation(Element element)
        {
            if (element != null && ElementValidator.Call(element) && ElementFilterChecker.Invoke(ElementFilterProvider.Call(), element))
            {
                return (ElementQueries.IsValid(ElementIdProvider.Invoke(element)) ? 1 : 0) == IntConstants.GetValue(87824);
            }
            return IntConstants.GetValue(87828) != 0;
        }

        private static string helpLinkUrl;
        internal static string HelpLinkUrl { get { return helpLinkUrl; } set { helpLinkUrl = value; } }

        protected override string ToolTip
        {
            get { return ToolTipProvider.Call(); }
        }

        public override System.IO.Stream IconResource
        {
            get { return ResourceLoader.LoadStream(StaticInstanceHolder89.Call(), ResourceStrings.GetString(19930)); }
        }
    }
}
