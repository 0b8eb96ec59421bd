/*
 * Creates an orthographic 3D view of an assembly and sets it up inside a single transaction.
 * Inside the transaction it creates the view, switches its type to the inherited ViewFamilyType
 * when the family check passes, renames it and regenerates. The view template id and family type
 * come from inherited properties, so they must be set before CreateView3D is called.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    internal sealed class Assembly3DViewBuilder : TagPlacementBase
    {
        public Assembly3DViewBuilder()
        {
        }

        public View3D CreateView3D(
            Document document,
            AssemblyInstance assemblyInstance,
            string nameOverride,
            bool useTemplate
        )
        {
            // Declared outside the lambda so that the view created inside the transaction can be
            // returned afterwards.
            View3D view3D = null;

            ElementQueries.RunInTransaction(document, ResourceStrings.GetString(25077), () =>
            {
                view3D = AssemblyViewUtils.Create3DOrthographic(
                    document,
                    assemblyInstance.Id,
                    ViewTemplateId,
                    useTemplate
                );

                var viewFamilyType = ViewFamilyType;

                // With no family type set, a constant alone decides the outcome; otherwise the
                // type's ViewFamily, read as an int, must equal a constant.
                var matchesFamily = viewFamilyType == null
                    ? IntConstants.Get(88068) != 0
                    : (int)viewFamilyType.ViewFamily == IntConstants.Get(88072);

                if (matchesFamily)
                {
                    if (view3D.GetTypeId() != ViewFamilyType.Id)
                    {
                        view3D.ChangeTypeId(ViewFamilyType.Id);
                    }
                }

                view3D.Name = nameOverride;
                // Regenerates so that the type change and the new name are applied before the
                // transaction closes.
                view3D.Document.Regenerate();
            });

            return view3D;
        }
    }
}
