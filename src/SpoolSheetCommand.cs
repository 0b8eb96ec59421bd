using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;
using alleBex.Core.Revit.Spooling;

namespace alleBex
{
    /// <summary>Opens the spool sheet panel on the active document's assemblies and packages.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class SpoolSheetCommand : SpoolCommandBase
    {
        protected override string ButtonText => "Spool Sheets";

        /// <summary>The panel, whose sheets are numbered and made as the document's package configuration sets out.</summary>
        protected override object CreateForm()
        {
            SpoolGenerationData configuration = AddinContext.ActiveDocument.LoadConfiguration<SpoolGenerationData>();
            var generator = new ParameterSheetGenerator(configuration.FirstNumber, configuration.TitleBlock, configuration.GenerateSheets, configuration.OpenSheets);
            return new SheetSpoolPanel<SpoolSheet>(generator, ButtonText, IconResource);
        }
    }

    /// <summary>A spool's row: the assembly with its sheet, and no columns or menu items of its own.</summary>
    internal sealed class SpoolSheet : SpoolSheetBase
    {
        public override void LoadSpoolElements(AssemblyInstance assembly, Element[] elements)
        {
        }

        public override void ConfigureGrid(GridView view, Document document)
        {
        }

        public override void BuildMenu(Bar bar, GridView view, Document document, Func<SpoolSheetBase[]> getSpools)
        {
        }

        /// <summary>A spool sheet filters by no names.</summary>
        public override bool TryGetFilters(IConditionColorSource source, out HashSet<string> includedNames, out HashSet<string> excludedNames)
        {
            includedNames = new HashSet<string>();
            excludedNames = new HashSet<string>();
            return false;
        }

        public override string[] GetParameterNames() => Array.Empty<string>();
    }

    /// <summary>An item that keeps its element.</summary>
    internal interface IElementCache<out T> where T : Element
    {
        T Element { get; }
    }

    /// <summary>The elements whose parameters a row reads.</summary>
    internal class ParameterStore
    {
        internal ParameterStore(IEnumerable<Element> elements) { Elements = new List<Element>(elements); }

        internal IReadOnlyList<Element> Elements { get; }
    }

    /// <summary>The parameters of a spool: of its assembly and, with its members, of each member.</summary>
    internal sealed class SpoolParameterStore : ParameterStore
    {
        internal SpoolParameterStore(AssemblyInstance assembly, Element[] members, bool withMembers)
            : base(withMembers ? new Element[] { assembly }.Concat(members) : new Element[] { assembly })
        {
        }
    }
}
