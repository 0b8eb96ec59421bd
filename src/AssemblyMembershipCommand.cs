using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>Edits the members of an assembly: fittings and other family instances follow the pipes that they join.</summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class AssemblyMembershipCommand : AssemblyCommandBase
    {
        protected override bool IsEligible(Element element) => element is FamilyInstance;
    }
}
