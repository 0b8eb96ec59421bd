/*
 * Creates a detail section of an assembly, using the orientation and template choice fixed in the
 * constructor. It applies the inherited family type when the family check passes, then takes its
 * name from the inherited ViewName. It opens no transaction itself, so Revit requires the caller
 * to be inside one.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    internal sealed class AssemblyDetailViewFactory : TagPlacementBase
    {
        private bool AssignTemplate { get; }
        internal AssemblyDetailViewOrientation ViewOrientation { get; }
        internal AssemblyDetailViewFactory(AssemblyDetailViewOrientation viewOrientation, bool useTemplate)
        {
            AssignTemplate = useTemplate;
            ViewOrientation = viewOrientation;
        }

        internal ViewSection CreateViewSection(Document document, ElementId instanceId)
        {
            var viewSection = AssemblyViewUtils.CreateDetailSection(
                document,
                instanceId,
                ViewOrientation,
                ViewTemplateId,
                AssignTemplate
            );

            var viewFamilyType = ViewFamilyType;

            // With no family type set, a constant alone decides the outcome; otherwise the type's
            // ViewFamily number is compared with a constant.
            var matchesFamily = viewFamilyType == null
                ? IntConstants.Get(6288) != 0
                : (int)viewFamilyType.ViewFamily == IntConstants.Get(6292);

            if (matchesFamily)
            {
                // The type is changed only when it differs from the current one.
                if (ViewFamilyType.Id != viewSection.GetTypeId())
                {
                    viewSection.ChangeTypeId(ViewFamilyType.Id);
                }
            }

            // ViewName is inherited and must be set beforehand, because Revit rejects a name that
            // is already in use.
            viewSection.Name = ViewName;

            return viewSection;
        }
    }
}
