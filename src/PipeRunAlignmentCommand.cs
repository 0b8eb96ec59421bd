using System;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using alleBex.Core.Revit.RunAlignment;

namespace alleBex
{
    /// <summary>
    /// Aligns picked pipes to one elevation and spaces them apart, as the user's preferences say, with the piping
    /// trade's spacing.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class PipeRunAlignmentCommand : RunAlignmentCommandBase
    {
        protected override string ButtonText => "Align Pipes";

        protected override ElementPredicateFilter CreateFilter() => new ElementPredicateFilter(new Predicate<Element>[] { element => element is Pipe });

        protected override RunAlignmentConfigurationDataBase GetConfiguration() => ActiveDocumentProvider.Get().LoadConfiguration<PipeRunAlignmentConfigurationData>();
    }
}
