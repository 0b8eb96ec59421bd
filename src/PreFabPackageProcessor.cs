using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.Spooling;

namespace alleBex
{
    /// <summary>
    /// Makes prefab packages: a package is the elements whose package parameter holds its number, and its
    /// sheet, whose sheet number is that number.
    /// </summary>
    internal class PreFabPackageProcessor
    {
        private readonly Document document;

        /// <summary>A processor of <paramref name="document"/>'s packages as <paramref name="configuration"/> sets them up; <paramref name="sharedState"/> is the state that the package editors share.</summary>
        internal PreFabPackageProcessor(Document document, SpoolGenerationData configuration, object sharedState)
        {
            this.document = document;
            PackageParameter = configuration.PackageParameter;
            Generator = new ParameterSheetGenerator(configuration.FirstNumber, configuration.TitleBlock, configuration.GenerateSheets, configuration.OpenSheets);
        }

        /// <summary>The parameter that holds an element's package number, as the last processor's configuration names it.</summary>
        internal static string PackageParameter { get; private set; } = new SpoolGenerationData().PackageParameter;

        /// <summary>What numbers the packages, and what the packages' sheets are.</summary>
        internal SheetGeneratorBase Generator { get; }

        /// <summary>The package number of <paramref name="element"/>, or of a sheet its sheet number; null when it has none.</summary>
        internal static string GetPackageNumber(Element element) =>
            element is ViewSheet sheet ? sheet.SheetNumber : element.LookupParameter(PackageParameter)?.AsString();

        /// <summary>As <see cref="GetPackageNumber"/>: a package's name is its number.</summary>
        internal static string GetName(Element element) => GetPackageNumber(element);

        /// <summary>Puts <paramref name="element"/> in the package <paramref name="number"/>; needs an open transaction.</summary>
        internal static void SetPackageNumber(Element element, string number) => element.LookupParameter(PackageParameter)?.Set(number);

        /// <summary>Takes <paramref name="element"/> out of its package; needs an open transaction.</summary>
        internal static void Process(Element element) => SetPackageNumber(element, "");

        /// <summary>The first number from the generator's on that no element and no sheet of the document has.</summary>
        internal string GetNextNumber()
        {
            var used = new HashSet<string>(new FilteredElementCollector(document).Select(GetPackageNumber).Where(n => !string.IsNullOrEmpty(n)));
            while (used.Contains(Generator.PrefixedNumber))
            {
                Generator.IncrementNumber();
            }
            return Generator.PrefixedNumber;
        }

        /// <summary>The package <paramref name="number"/> of <paramref name="elements"/>, as the assignment wrote it.</summary>
        internal IEnumerable<IPreFabPackage> CreatePackages(IEnumerable<Element> elements, string number)
        {
            var package = new IPreFabPackage(document, number);
            package.AddElements(elements);
            return new[] { package };
        }

        /// <summary>Ends a round of packages: the next number starts after the round's.</summary>
        internal void Complete() => Generator.IncrementNumber();
    }

    /// <summary>A prefab package: its number (its name), its elements and assemblies, and its sheet.</summary>
    internal class IPreFabPackage
    {
        private readonly List<Element> elements = new List<Element>();

        internal IPreFabPackage() { }

        internal IPreFabPackage(Document document, string name)
        {
            Document = document;
            Name = name;
        }

        /// <summary>The package of <paramref name="element"/>, with the elements that carry its name.</summary>
        internal IPreFabPackage(Element element) : this(element.Document, PreFabPackageProcessor.GetName(element))
        {
            elements.AddRange(Members(element.Document, Name));
        }

        internal Document Document { get; private set; }

        internal string Name { get; set; }

        /// <summary>The title block type of the package's sheet.</summary>
        internal string TitleBlock { get; set; }

        internal ViewSheet Sheet { get; private set; }

        private static IEnumerable<Element> Members(Document document, string name) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().Where(e => !(e is ViewSheet) && PreFabPackageProcessor.GetName(e) == name);

        /// <summary>The packages of <paramref name="document"/> named <paramref name="name"/>: the one of its elements, or of its sheet when it has no elements.</summary>
        internal static IPreFabPackage[] FindPackages(Document document, bool includeEmpty, bool findSheet, string name)
        {
            Element first = Members(document, name).FirstOrDefault();
            if (first == null && !includeEmpty)
            {
                return Array.Empty<IPreFabPackage>();
            }
            IPreFabPackage package = first == null ? new IPreFabPackage(document, name) : new IPreFabPackage(first);
            if (findSheet)
            {
                package.FindSheet(GetSheets(document, null));
            }
            return new[] { package };
        }

        /// <summary>The package sheets of <paramref name="document"/>, except the sheet of the package <paramref name="exceptName"/>.</summary>
        internal static IEnumerable<ViewSheet> GetSheets(Document document, string exceptName) =>
            new FilteredElementCollector(document).OfClass(typeof(ViewSheet)).Cast<ViewSheet>().Where(s => !string.IsNullOrEmpty(s.SheetNumber) && s.SheetNumber != exceptName).ToList();

        /// <summary>Finds the package's sheet among <paramref name="sheets"/>, by its number.</summary>
        internal void FindSheet(IEnumerable<ViewSheet> sheets)
        {
            Sheet = sheets.FirstOrDefault(s => s.SheetNumber == Name);
            TitleBlock = Sheet == null ? TitleBlock : ElementQueries.GetSheetValue(Sheet)?.Name;
        }

        /// <summary>Makes <paramref name="picked"/> the package's elements; an assembly counts as its members.</summary>
        internal void AddElements(IEnumerable<Element> picked)
        {
            foreach (Element element in picked.SelectMany(e => e is AssemblyInstance assembly ? ElementQueries.GetMemberElements(assembly).Prepend(assembly) : new[] { e }))
            {
                if (!elements.Contains(element))
                {
                    elements.Add(element);
                }
                Document = Document ?? element.Document;
            }
        }

        /// <summary>The package's elements, with their assemblies when <paramref name="includeAssemblies"/>.</summary>
        internal Element[] GetElements(bool includeAssemblies) => elements.Where(e => includeAssemblies || !(e is AssemblyInstance)).ToArray();

        /// <summary>The assemblies of the package's elements.</summary>
        internal AssemblyInstance[] Assemblies => elements.Select(e => e is AssemblyInstance a ? a : Document.GetElement(e.AssemblyInstanceId) as AssemblyInstance).Where(a => a != null).Distinct().ToArray();

        /// <summary>Writes the package's name onto its elements (needs an open transaction), and with <paramref name="withSheet"/> makes its sheet.</summary>
        internal void Update(object unused, bool withSheet)
        {
            foreach (Element element in GetElements(false))
            {
                PreFabPackageProcessor.SetPackageNumber(element, Name);
            }
            if (withSheet)
            {
                Apply(true);
            }
        }

        /// <summary>With <paramref name="withSheet"/>, makes the package's sheet, numbered by its name, with its title block (needs an open transaction).</summary>
        internal void Apply(bool withSheet)
        {
            if (!withSheet || Document == null)
            {
                return;
            }
            FamilySymbol titleBlock = new FilteredElementCollector(Document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().FirstOrDefault(s => s.Name == TitleBlock);
            Sheet = Sheet ?? GetSheets(Document, null).FirstOrDefault(s => s.SheetNumber == Name) ?? ViewSheet.Create(Document, titleBlock?.Id ?? ElementId.InvalidElementId);
            Sheet.SheetNumber = Name;
            Sheet.Name = Name;
            Element placed = ElementQueries.GetSheetInstance(Sheet);
            if (titleBlock != null && placed != null)
            {
                placed.ChangeTypeId(titleBlock.Id);
            }
        }

        /// <summary>Makes or updates the package's sheet in a transaction of its own.</summary>
        internal void Refresh() => ElementQueries.RunInTransaction(Document, "Sheet " + Name, () => Apply(true));
    }

    /// <summary>The steps that a package edit queues for after its transaction: sheets to make.</summary>
    internal static class GeneratorStepRunner
    {
        internal static StepCollection<Step> Steps { get; } = new StepCollection<Step>();

        /// <summary>Drops the queued steps.</summary>
        internal static void Reset() => Steps.Clear();

        /// <summary>Runs the queued steps, each in its own transaction, and drops them.</summary>
        internal static void Run()
        {
            foreach (Step step in Steps.ToList())
            {
                step.Package.Refresh();
            }
            Reset();
        }

        /// <summary>A queued step: the package whose sheet is made.</summary>
        internal class Step
        {
            internal IPreFabPackage Package { get; set; }
        }
    }

    /// <summary>A list of queued steps.</summary>
    internal class StepCollection<T> : List<T>
    {
    }

    /// <summary>Lets a pick take the elements that pass all of its predicates.</summary>
    internal class ElementPredicateFilter : ISelectionFilter
    {
        private readonly Predicate<Element>[] predicates;

        internal ElementPredicateFilter(Predicate<Element>[] predicates) { this.predicates = predicates; }

        public bool AllowElement(Element elem) => predicates.All(p => p == null || p(elem));

        public bool AllowReference(Reference reference, XYZ position) => false;
    }

    /// <summary>Asks the user to pick elements.</summary>
    internal static class ElementIteratorHelper
    {
        /// <summary>
        /// Asks for elements that <paramref name="filter"/> allows, with <paramref name="preselected"/> already picked;
        /// false when the user cancels. With <paramref name="keepSelection"/>, the picked elements become the selection.
        /// </summary>
        internal static bool SelectElements(ISelectionFilter filter, UIDocument document, bool keepSelection, string prompt, out IEnumerable<Element> elements, IList<Reference> preselected, bool allowEmpty)
        {
            elements = Array.Empty<Element>();
            try
            {
                IList<Reference> picked = preselected == null ? document.Selection.PickObjects(ObjectType.Element, filter, prompt) : document.Selection.PickObjects(ObjectType.Element, filter, prompt, preselected);
                elements = picked.Select(r => document.Document.GetElement(r.ElementId)).Where(e => e != null).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return false;
            }
            if (keepSelection)
            {
                document.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
            }
            return allowEmpty || elements.Any();
        }

        /// <summary>As <see cref="SelectElements"/>.</summary>
        internal static bool PickElements(ISelectionFilter filter, UIDocument document, bool keepSelection, string prompt, out IEnumerable<Element> elements, IList<Reference> preselected, bool allowEmpty) =>
            SelectElements(filter, document, keepSelection, prompt, out elements, preselected, allowEmpty);
    }

    /// <summary>Whether an element can be part of a package: a model element, not a view, a family or a type.</summary>
    internal static class ElementValidator
    {
        internal static bool IsValid(Element element) => element.IsValidObject && element.Category != null && !(element is View) && !(element is Family) && !(element is FamilySymbol);

        internal static bool Call(Element element) => IsValid(element);
    }

    /// <summary>Gives the package numbering and sheet settings of a processor.</summary>
    internal static class GeneratorFactory
    {
        internal static SheetGeneratorBase GetAssignments(PreFabPackageProcessor processor) => processor.Generator;
    }

    /// <summary>Numbers the picked elements of a package.</summary>
    internal static class PackageAssignments
    {
        /// <summary>Writes <paramref name="number"/> into the package parameter of <paramref name="elements"/> in one transaction; gives the number.</summary>
        internal static string AssignNumbers(this SheetGeneratorBase generator, IEnumerable<Element> elements, string number)
        {
            Element[] numbered = elements.ToArray();
            if (numbered.Length > 0)
            {
                ElementQueries.RunInTransaction(numbered[0].Document, "Package " + number, () =>
                {
                    foreach (Element element in numbered)
                    {
                        PreFabPackageProcessor.SetPackageNumber(element, number);
                    }
                });
            }
            return number;
        }
    }

    /// <summary>Opens sheets in the host's window.</summary>
    internal static class SheetWriter
    {
        /// <summary>Opens each of <paramref name="sheets"/>; true when there was one to open.</summary>
        internal static bool Write(UIDocument document, ViewSheet[] sheets)
        {
            foreach (ViewSheet sheet in sheets)
            {
                document.RequestViewChange(sheet);
            }
            return sheets.Length > 0;
        }
    }
}
