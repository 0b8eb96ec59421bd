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

        /// <summary>The parameter that holds an element's package number, as the configuration read last names it.</summary>
        internal static string PackageParameter { get; set; } = new SpoolGenerationData().PackageParameter;

        /// <summary>What numbers the packages, and what the packages' sheets are.</summary>
        internal SheetGeneratorBase Generator { get; }

        /// <summary>The package number of <paramref name="element"/>, or of a sheet its sheet number; null when it has none.</summary>
        internal static string GetPackageNumber(Element element) =>
            element is ViewSheet sheet ? sheet.SheetNumber : element.LookupParameter(PackageParameter)?.AsString();

        /// <summary>Puts <paramref name="element"/> in the package <paramref name="number"/>; needs an open transaction.</summary>
        internal static void SetPackageNumber(Element element, string number) => element.LookupParameter(PackageParameter)?.Set(number);

        /// <summary>Takes <paramref name="element"/> out of its package; needs an open transaction.</summary>
        internal static void Process(Element element) => SetPackageNumber(element, "");

        /// <summary>The first number from the generator's on that no element and no sheet of the document has.</summary>
        internal string GetNextNumber()
        {
            HashSet<string> used = UsedNumbers(document, e => true);
            while (used.Contains(Generator.PrefixedNumber))
            {
                Generator.IncrementNumber();
            }
            return Generator.PrefixedNumber;
        }

        /// <summary>The package numbers that the elements of <paramref name="document"/> that <paramref name="counted"/> takes have.</summary>
        internal static HashSet<string> UsedNumbers(Document document, Func<Element, bool> counted) =>
            new HashSet<string>(new FilteredElementCollector(document).Where(counted).Select(GetPackageNumber).Where(n => !string.IsNullOrEmpty(n)));

        /// <summary>The package <paramref name="number"/> of <paramref name="elements"/>, as the assignment wrote it.</summary>
        internal IEnumerable<IPreFabPackage> CreatePackages(IEnumerable<Element> elements, string number)
        {
            var package = new IPreFabPackage(document, number);
            package.AddElements(elements);
            return new[] { package };
        }

        /// <summary>Ends a round of packages: the next number starts after the round's.</summary>
        internal void Complete() => Generator.IncrementNumber();

        /// <summary>Brings the document up to date after a package was made.</summary>
        internal void Refresh() => ElementQueries.Refresh(document);

        /// <summary>Asks the user for a new package's name, the next number first; blank when the user cancels.</summary>
        internal string PromptPackageName() =>
            DevExpress.XtraEditors.XtraInputBox.Show(new DevExpress.XtraEditors.XtraInputBoxArgs(null, "Package", "Create package", GetNextNumber()))?.ToString()?.Trim() ?? "";

        /// <summary>Makes the package <paramref name="name"/> of <paramref name="assemblies"/> and their members.</summary>
        internal IPreFabPackage CreatePackage(AssemblyInstance[] assemblies, string name)
        {
            var package = new IPreFabPackage(document, name);
            package.AddElements(assemblies);
            ElementQueries.RunInTransaction(document, "Package " + name, () => package.Update(null, false));
            return package;
        }

        /// <summary>The package of <paramref name="assembly"/>: its own, or its first member's that has one.</summary>
        internal static string GetPackageName(AssemblyInstance assembly) =>
            ElementQueries.GetMemberElements(assembly).Prepend(assembly).Select(GetPackageNumber).FirstOrDefault(n => !string.IsNullOrEmpty(n));
    }

    /// <summary>A prefab package: its number (its name), its elements and assemblies, and its sheet.</summary>
    internal class IPreFabPackage : Core.Revit.UI.IStatusHolder
    {
        private readonly List<Element> elements = new List<Element>();
        private string originalTitleBlock;
        private string status;

        internal IPreFabPackage() { }

        internal IPreFabPackage(Document document, string name)
        {
            Document = document;
            Name = name;
        }

        /// <summary>The package of <paramref name="element"/>, with the elements that carry its name.</summary>
        internal IPreFabPackage(Element element) : this(element.Document, PreFabPackageProcessor.GetPackageNumber(element))
        {
            elements.AddRange(Members(element.Document, Name));
        }

        internal Document Document { get; private set; }

        internal string Name { get; set; }

        /// <summary>The title block type of the package's sheet.</summary>
        internal string TitleBlock { get; set; }

        internal ViewSheet Sheet { get; private set; }

        /// <summary>Whether the package was given a title block that its sheet doesn't have yet.</summary>
        internal bool IsDefined => TitleBlock != originalTitleBlock;

        /// <summary>The level of the package's first element that has one.</summary>
        internal string Level => elements.Select(e => Document?.GetElement(e.LevelId)?.Name).FirstOrDefault(n => n != null) ?? string.Empty;

        /// <summary>Whether the package has a title block, in the words of the spools' conditions.</summary>
        internal string SheetCondition => GetSheetCondition();

        internal string GetSheetCondition() => !string.IsNullOrEmpty(TitleBlock) ? ResourceStrings.GetString(21863) : ResourceStrings.GetString(34590);

        /// <summary>The package's status; by default its condition, whose colour its row takes.</summary>
        public string Status
        {
            get => status ?? SheetCondition;
            set => status = value;
        }

        /// <summary>The name of the package's printed sheet.</summary>
        internal string GetPdfName() => Name;

        private static IEnumerable<Element> Members(Document document, string name) =>
            new FilteredElementCollector(document).WhereElementIsNotElementType().Where(e => !(e is ViewSheet) && PreFabPackageProcessor.GetPackageNumber(e) == name);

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
            TitleBlock = Sheet == null ? TitleBlock : (ElementQueries.GetSheetValue(Sheet) as FamilySymbol)?.Family?.Name;
            originalTitleBlock = TitleBlock;
        }

        /// <summary>Makes <paramref name="picked"/> the package's elements; an assembly counts as its members.</summary>
        internal void AddElements(IEnumerable<Element> picked)
        {
            elements.Clear();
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
            FamilySymbol titleBlock = SheetWriter.FindTitleBlock(Document, TitleBlock);
            Sheet = Sheet ?? GetSheets(Document, null).FirstOrDefault(s => s.SheetNumber == Name) ?? ViewSheet.Create(Document, titleBlock?.Id ?? ElementId.InvalidElementId);
            SheetWriter.Rename(Sheet, Name);
            SheetWriter.SetTitleBlock(Sheet, TitleBlock);
            originalTitleBlock = TitleBlock;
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

        /// <summary>The document's assemblies, each with what the steps know of it.</summary>
        internal static Dictionary<ElementId, StepInfo> GetAssemblies(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(AssemblyInstance)).Cast<AssemblyInstance>().ToDictionary(a => a.Id, a => new StepInfo { Assembly = a });

        /// <summary>An assembly that the steps work on.</summary>
        internal class StepInfo
        {
            internal AssemblyInstance Assembly { get; set; }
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
        private Predicate<Element>[] predicates;

        internal ElementPredicateFilter(Predicate<Element>[] predicates) { this.predicates = predicates; }

        /// <summary>A filter that lets every element pass, and the references that <see cref="ReferenceFilter"/> takes.</summary>
        internal ElementPredicateFilter() : this(new Predicate<Element>[0]) { }

        /// <summary>Which references a pick of points on elements takes; none without it.</summary>
        internal Func<Reference, XYZ, bool> ReferenceFilter { get; set; }

        public bool AllowElement(Element elem) => predicates.All(p => p == null || p(elem));

        /// <summary>Adds a predicate that the elements must also pass.</summary>
        internal ElementPredicateFilter AddPredicate(Func<Element, bool> predicate)
        {
            predicates = predicates.Concat(new Predicate<Element>[] { e => predicate(e) }).ToArray();
            return this;
        }

        public bool AllowReference(Reference reference, XYZ position) => ReferenceFilter != null && ReferenceFilter(reference, position);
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
            bool selected = TryToSelect(filter, document, keepSelection, prompt, out elements, preselected, allowEmpty);
            elements = elements ?? Array.Empty<Element>();
            return selected;
        }

        /// <summary>As <see cref="SelectElements"/>, but the elements are null when the user cancels.</summary>
        internal static bool TryToSelect(ISelectionFilter filter, UIDocument document, bool keepSelection, string prompt, out IEnumerable<Element> elements, IList<Reference> preselected, bool allowEmpty)
        {
            try
            {
                IList<Reference> picked = preselected == null ? document.Selection.PickObjects(ObjectType.Element, filter, prompt) : document.Selection.PickObjects(ObjectType.Element, filter, prompt, preselected);
                elements = picked.Select(r => document.Document.GetElement(r.ElementId)).Where(e => e != null).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                elements = null;
                return false;
            }
            if (keepSelection)
            {
                document.Selection.SetElementIds(elements.Select(e => e.Id).ToList());
            }
            return allowEmpty || elements.Any();
        }

        /// <summary>Asks for one reference of <paramref name="objectType"/> that <paramref name="filter"/> allows; false when the user cancels.</summary>
        internal static bool TryPickObject(ISelectionFilter filter, UIDocument document, ObjectType objectType, string prompt, out Reference picked)
        {
            try
            {
                picked = document.Selection.PickObject(objectType, filter, prompt);
                return true;
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                picked = null;
                return false;
            }
        }
    }

    /// <summary>Whether an element can be part of a package: a model element, not a view, a family or a type.</summary>
    internal static class ElementValidator
    {
        internal static bool IsValid(Element element) => element.IsValidObject && element.Category != null && !(element is View) && !(element is Family) && !(element is FamilySymbol);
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

        /// <summary><paramref name="name"/>, or the next number after it that no package but the one of <paramref name="assemblies"/> has.</summary>
        internal static string GetUniqueName(this SheetGeneratorBase generator, AssemblyInstance[] assemblies, string name)
        {
            if (assemblies.Length == 0)
            {
                return name;
            }
            Document document = assemblies[0].Document;
            var own = new HashSet<ElementId>(assemblies.SelectMany(a => ElementQueries.GetMemberElements(a).Prepend(a)).Select(e => e.Id));
            HashSet<string> used = PreFabPackageProcessor.UsedNumbers(document, e => !own.Contains(e.Id));
            while (used.Contains(name) && SheetGeneratorBase.TrySplitNumber(name, out string prefix, out string number))
            {
                name = prefix + (long.Parse(number) + 1).ToString(new string('0', number.Length));
            }
            return name;
        }
    }

    /// <summary>Opens sheets in the host's window.</summary>
    internal static class SheetWriter
    {
        private const string TitleBlocks = "Title Blocks";

        /// <summary>Opens each of <paramref name="sheets"/>; true when there was one to open.</summary>
        internal static bool OpenSheets(UIDocument document, IEnumerable<ViewSheet> sheets)
        {
            ViewSheet[] opened = sheets.Where(s => s != null).ToArray();
            foreach (ViewSheet sheet in opened)
            {
                document.RequestViewChange(sheet);
            }
            return opened.Length > 0;
        }

        /// <summary>The title sheet templates of <paramref name="document"/>: the names of its title block families.</summary>
        internal static string[] GetTemplates(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(Family)).Cast<Family>().Where(f => f.FamilyCategory?.Name == TitleBlocks).Select(f => f.Name).OrderBy(n => n).ToArray();

        /// <summary>As <see cref="GetTemplates"/>.</summary>
        internal static object[] GetSheetNames(Document document) => GetTemplates(document);

        /// <summary>The number of the sheet of the spool <paramref name="name"/>: its name.</summary>
        internal static string Resolve(string name) => name;

        /// <summary>The level of <paramref name="assembly"/>'s first member that has one.</summary>
        internal static Level GetLevel(AssemblyInstance assembly) =>
            ElementQueries.GetMemberElements(assembly).Prepend(assembly).Select(e => assembly.Document.GetElement(e.LevelId) as Level).FirstOrDefault(l => l != null);

        /// <summary>The title block type of the template <paramref name="name"/>: its family's first type, or the type of that name.</summary>
        internal static FamilySymbol FindTitleBlock(Document document, string name) =>
            new FilteredElementCollector(document).OfClass(typeof(FamilySymbol)).Cast<FamilySymbol>().FirstOrDefault(s => s.Category?.Name == TitleBlocks && (s.Family?.Name == name || s.Name == name));

        /// <summary>Gives <paramref name="sheet"/> the title block of the template <paramref name="template"/>; needs an open transaction.</summary>
        internal static void SetTitleBlock(ViewSheet sheet, string template)
        {
            FamilySymbol titleBlock = FindTitleBlock(sheet.Document, template);
            Element placed = ElementQueries.GetSheetInstance(sheet);
            if (titleBlock == null)
            {
                return;
            }
            if (placed == null)
            {
                sheet.Document.Create.NewFamilyInstance(XYZ.Zero, titleBlock, sheet);
            }
            else if (placed.GetTypeId() != titleBlock.Id)
            {
                placed.ChangeTypeId(titleBlock.Id);
            }
        }

        /// <summary>Numbers and names <paramref name="sheet"/> <paramref name="name"/>, when there is a sheet; needs an open transaction.</summary>
        internal static void Rename(ViewSheet sheet, string name)
        {
            if (sheet != null && sheet.SheetNumber != name)
            {
                sheet.SheetNumber = name;
            }
            if (sheet != null)
            {
                sheet.Name = name;
            }
        }
    }
}
