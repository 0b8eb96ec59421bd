/*
 * Creates an assembly part list schedule with or without the inherited view template, then applies
 * the inherited family type when the family check passes. The template choice is fixed in the
 * constructor. The schedule is returned without being named here.
 */
using Autodesk.Revit.DB;

namespace alleBex
{
    internal sealed class AssemblyScheduleCreator : ScheduleBuilder
    {
        private bool AssignTemplate { get; }

        internal AssemblyScheduleCreator(bool useTemplate)
        {
            AssignTemplate = useTemplate;
        }

        /// <summary>
        /// Supplies the name that the base ScheduleBuilder reports for this kind of schedule.
        /// </summary>
        internal override string ScheduleName => ResourceStrings.GetString(25108);

        internal override ViewSchedule CreateSchedule(Document document, ElementId AssemblyUnitId, Element[] instances)
        {
            var viewSchedule = AssemblyViewUtils.CreatePartList(document, AssemblyUnitId, ViewTemplateId, AssignTemplate);

            var viewFamilyType = ViewFamilyType;

            // With no family type set, a constant alone decides the outcome; otherwise the type's
            // ViewFamily number is compared with a constant.
            var matchesFamily = viewFamilyType == null
                ? IntConstants.Get(6296) != 0
                : (int)viewFamilyType.ViewFamily == IntConstants.Get(6300);

            if (matchesFamily)
            {
                if (viewSchedule.GetTypeId() != ViewFamilyType.Id)
                {
                    viewSchedule.ChangeTypeId(ViewFamilyType.Id);
                }
            }

            return viewSchedule;
        }
    }
}
