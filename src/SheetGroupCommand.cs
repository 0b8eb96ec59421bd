/*
 * Runs a Revit command that takes elements of one prefab package and regroups them onto sheets. A
 * first pick settles a single package number, and a second pick, seeded with that package's
 * elements and assemblies, chooses the elements to work with. One manual transaction then rebuilds
 * the package from that pick, processes source elements and gathers every package number involved.
 * After confirmation, numbers with no matching elements are applied as packages carrying only the
 * name. Numbers that have both elements and a sheet are queued as steps on the static
 * GeneratorStepRunner, which is reset before anything is queued.
 */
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
            // The package parameter from the document's spool configuration is stored on the
            // static processor first, before any GetPackageNumber call below.
            PreFabPackageProcessor.PackageParameter = ConfigurationHelper.LoadConfiguration<SpoolGenerationData>(document).PackageParameter;

            string packageName = null;
            Predicate<Element>[] packageFilters = new Predicate<Element>[IntConstants.GetValue(5632)];
            packageFilters[IntConstants.GetValue(5636)] = IsSelectableElement;
            var packageFilter = new ElementPredicateFilter(packageFilters);

            // The pick repeats until it yields an accepted set of package names. Cancelling a pick
            // ends the command at once.
            while (packageName == null)
            {
                // Cancelling the pick returns at once with a result built from a constant, so no
                // transaction is opened.
                if (!ElementIteratorHelper.SelectElements(packageFilter, uiDocument, IntConstants.GetValue(5640) != 0, ResourceStrings.GetString(19991), out var selectedElements, null, IntConstants.GetValue(5644) != 0)) return (Result)IntConstants.GetValue(5648);

                var packageNames = selectedElements.Select(PreFabPackageProcessor.GetPackageNumber).Distinct();
                // Distinct package numbers above the limit show a message, and the loop asks for a
                // new pick; otherwise the first number is kept.
                if (packageNames.Count() > IntConstants.GetValue(5652))
                {
                    MessageBoxPresenter.Show(ResourceStrings.GetString(20068), ResourceStrings.GetString(20268));
                }
                else
                {
                    packageName = packageNames.First();
                }
                // The selection is cleared on every pass, whether or not the pick was accepted.
                ElementQueries.ClearSelection(uiDocument.Selection);
            }

            // Only the entry at the constant index of the matching packages is used as the source
            // package.
            IPreFabPackage sourcePackage = IPreFabPackage.FindPackages(document, IntConstants.GetValue(5656) != 0, IntConstants.GetValue(5660) != 0, packageName)[IntConstants.GetValue(5664)];
            Element[] packageElements = sourcePackage.GetElements(false);
            AssemblyInstance[] assemblies = sourcePackage.Assemblies;
            Element[] sourceElements = sourcePackage.GetElements(IntConstants.GetValue(5668) != 0);

            Predicate<Element>[] elementFilters = new Predicate<Element>[IntConstants.GetValue(5672)];
            elementFilters[IntConstants.GetValue(5676)] = IsSelectableWithLocation;
            var elementFilter = new ElementPredicateFilter(elementFilters);
            // The package's elements and its assemblies become references that preselect the
            // second pick, so the user starts from the current contents.
            List<Reference> preselected = packageElements.Concat(assemblies).Select(element => new Reference(element)).ToList();

            if (!ElementIteratorHelper.SelectElements(elementFilter, uiDocument, IntConstants.GetValue(5680) != 0, ResourceStrings.GetString(20339), out var pickedElements, preselected, IntConstants.GetValue(5684) != 0)) return (Result)IntConstants.GetValue(5688);

            // Reset runs before the package is rebuilt, and the steps added near the end of the
            // transaction are the only ones queued after it.
            GeneratorStepRunner.Reset();
            // The working package is seeded from the first source element, matched to a sheet from
            // the active document, then extended with the second pick.
            IPreFabPackage package = new IPreFabPackage(sourceElements.First());
            package.FindSheet(IPreFabPackage.GetSheets(ActiveDocumentProvider.Get(), null));
            package.AddElements(pickedElements);
            // Sheets are keyed by their package number; ToDictionary throws if two sheets share a
            // number or a number is null.
            Dictionary<string, ViewSheet> sheetsByName = IPreFabPackage.GetSheets(document, packageName).ToDictionary(sheet => PreFabPackageProcessor.GetPackageNumber(sheet), sheet => sheet);

            using (Transaction transaction = new Transaction(document, string.Concat(new SheetGroupCommand().DisplayName, ResourceStrings.GetString(3539), package.Name)))
            {
                transaction.Start();
                // Example: picks numbered A and B plus the chosen package C give A, B, C. Picks
                // with no number are dropped, and C appears once even if a pick also carries it.
                string[] names = pickedElements.Select(PreFabPackageProcessor.GetPackageNumber).Concat(new[] { packageName }).Where(item => item != null).Distinct().ToArray();
                HashSet<ElementId> packageElementIds = new HashSet<ElementId>(ElementQueries.GetIds(package.GetElements(IntConstants.GetValue(5692) != 0)));
                // Source elements are kept or skipped by whether their id is in the rebuilt
                // package, with that flag compared against a constant, and Process runs on each
                // kept element.
                CollectionHelper.ForEach(sourceElements.Where(element => (packageElementIds.Contains(element.Id) ? 1 : 0) == IntConstants.GetValue(87812)), element => PreFabPackageProcessor.Process(element));
                package.Update(null, IntConstants.GetValue(5696) != 0);

                List<string> missingNames = new List<string>();
                Dictionary<string, IEnumerable<Element>> elementsByName = new Dictionary<string, IEnumerable<Element>>();
                for (int i = IntConstants.GetValue(5700); i < names.Length; i += IntConstants.GetValue(5704))
                {
                    string name = names[i];
                    // Each name triggers a full scan of the document's non-type elements, so cost
                    // grows with names times model size.
                    Element[] matches = new FilteredElementCollector(document).WhereElementIsNotElementType().Where(ElementValidator.IsValid).Where(element => string.Equals(PreFabPackageProcessor.GetPackageNumber(element), name)).ToArray();

                    // A name with no elements is reported as missing; a name with elements is kept
                    // only if a sheet exists for it, and is dropped otherwise.
                    if (matches == null || !matches.Any())
                    {
                        missingNames.Add(name);
                    }
                    else if (sheetsByName.ContainsKey(name))
                    {
                        elementsByName.Add(name, matches);
                    }
                }

                if (missingNames.Any())
                {
                    // The names are joined with a separator from the string table into one
                    // confirmation prompt; declining skips creation but the transaction still
                    // commits.
                    if (MessageBoxPresenter.Confirm(string.Concat(ResourceStrings.GetString(20448), string.Join(ResourceStrings.GetString(4019), missingNames), ResourceStrings.GetString(20575)), ResourceStrings.GetString(2386)))
                    {
                        CollectionHelper.ForEach(missingNames.Select(missingName =>
                        {
                            IPreFabPackage group = new IPreFabPackage();
                            group.Name = missingName;
                            return group;
                        }), group => group.Apply(IntConstants.GetValue(87832) != 0));
                    }
                }

                if (elementsByName.Any())
                {
                    if (MessageBoxPresenter.Confirm(string.Concat(ResourceStrings.GetString(20694), string.Join(ResourceStrings.GetString(4019), elementsByName.Keys), ResourceStrings.GetString(20830)), ResourceStrings.GetString(2386)))
                    {
                        foreach (var entry in elementsByName)
                        {
                            IPreFabPackage sheetPackage = new IPreFabPackage();
                            sheetPackage.Name = entry.Key;
                            // The title block comes from the name of the sheet's value, and stays
                            // null when that value is null.
                            sheetPackage.TitleBlock = ElementQueries.GetSheetValue(sheetsByName[entry.Key])?.Name;
                            sheetPackage.AddElements(entry.Value);
                            // Each step carries a package built from one name's elements; the
                            // steps are queued and not run here.
                            StepCollection<GeneratorStepRunner.Step> steps = GeneratorStepRunner.Steps;
                            GeneratorStepRunner.Step step = new GeneratorStepRunner.Step();
                            step.Package = sheetPackage;
                            steps.Add(step);
                        }
                    }
                }

                // The commit also keeps the Process and Update changes made above when both
                // prompts are declined.
                transaction.Commit();
            }

            return (Result)IntConstants.GetValue(5708);
        }

        private static bool IsSelectableElement(Element element)
        {
            if (element != null && ElementValidator.IsValid(element))
            {
                // For a valid element, the answer is whether its package number is non-empty,
                // compared against a constant; null or invalid elements get a fixed constant
                // answer.
                return (!string.IsNullOrEmpty(PreFabPackageProcessor.GetPackageNumber(element)) ? 1 : 0) == IntConstants.GetValue(87816);
            }
            return IntConstants.GetValue(87820) != 0;
        }

        private static bool IsSelectableWithLocation(Element element)
        {
            if (element != null && ElementValidator.IsValid(element))
            {
                // Same shape as IsSelectableElement, but the test is ElementQueries.IsValid on the
                // element's id.
                return (ElementQueries.IsValid(element.Id) ? 1 : 0) == IntConstants.GetValue(87824);
            }
            return IntConstants.GetValue(87828) != 0;
        }

        private static string helpLinkUrl;
        /// <summary>
        /// Static, so one value is shared by every instance; the tooltip below returns it.
        /// </summary>
        internal static string HelpLinkUrl { get { return helpLinkUrl; } set { helpLinkUrl = value; } }

        protected override string ToolTip
        {
            get { return HelpLinkUrl; }
        }

        public override System.IO.Stream IconResource
        {
            // Each read opens a new stream on an embedded resource of this assembly, named by a
            // string-table entry.
            get { return ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(19930)); }
        }
    }
}
