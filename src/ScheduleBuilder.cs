/*
 * Builds a schedule by copying an existing schedule, named by a parameter on the tagged element,
 * and narrowing it with a filter. Execute must run before CreateSchedule because it records the
 * source schedule name and settles the schedule view type, and CreateSchedule reads both. The copy
 * is given that type and filtered on a named field, with the filter value read from a parameter of
 * the element passed in.
 */
namespace alleBex
{
    using Talnelia.Autodesk.Revit.PublicDefinitions;

    using Autodesk.Revit.DB;

    internal abstract class ScheduleBuilder : TagCommandBase
    {
        protected ScheduleBuilder()
        {
        }

        internal abstract string ScheduleName { get; }

        internal abstract ViewSchedule CreateSchedule(Document document, ElementId elementId, Element[] elements);

        internal override void Execute(OperationContext context, Document document)
        {
            base.Execute(context, document);

            // This is assigned after the base Execute, so every schedule builder reports that it
            // needs a transaction whatever the base call set.
            this.RequiresTransaction = true;
        }
    }

    internal abstract class FilteredScheduleBuilder : ScheduleBuilder
    {
        /// <summary>
        /// Name of the schedule field the copy is filtered on; together with _ScheduleFilterType it
        /// forms the filter condition.
        /// </summary>
        readonly string _ScheduleFilterParameterName;

        readonly ScheduleFilterType _ScheduleFilterType;
        
        /// <summary>
        /// Name of the parameter read from the element passed to CreateSchedule; its text becomes
        /// the filter value.
        /// </summary>
        readonly string _ParameterValueToAppend;
        private string _ScheduleToCopy;

        private protected FilteredScheduleBuilder(string scheduleFilterParameterName, string parameterValueToAppend, ScheduleFilterType scheduleFilterType)
        {
            this._ScheduleFilterParameterName = scheduleFilterParameterName;
            this._ScheduleFilterType = scheduleFilterType;
            this._ParameterValueToAppend = parameterValueToAppend;
        }

        internal string ScheduleToCopy
        {
            get => this._ScheduleToCopy;
            private set => this._ScheduleToCopy = value;
        }

        private protected string ScheduleFilterParameterName => this._ScheduleFilterParameterName;

        private protected ScheduleFilterType ScheduleFilterType => this._ScheduleFilterType;

        private protected string ParameterValueToAppend => this._ParameterValueToAppend;

        /// <summary>
        /// The reported name is the source schedule's name, so it is unset until Execute has run.
        /// </summary>
        internal override string ScheduleName => this.ScheduleToCopy;

        internal override void Execute(OperationContext context, Document document)
        {
            base.Execute(context, document);

            // When the element lacks this parameter, an empty text becomes the name of the
            // schedule to copy.
            Parameter scheduleParameter = context.Element
                .LookupParameter(ResourceStrings.GetString(6949));

            string parameterValue;

            if (scheduleParameter is null)
                parameterValue = string.Empty;
            else
                parameterValue = scheduleParameter.AsString();

            this.ScheduleToCopy = parameterValue;

            // A view type that is already assigned is kept; only when none is set is the
            // document's default schedule type used, and the as-cast leaves it null if that
            // element is not a ViewFamilyType.
            ViewFamilyType scheduleType =
                this.ViewFamilyType ??
                    document.GetElement(
                        document.GetDefaultElementTypeId(ElementTypeGroup.ViewTypeSchedule)) as ViewFamilyType;

            this.ViewFamilyType = scheduleType;
        }

        internal override ViewSchedule CreateSchedule(Document document, ElementId elementId, Element[] elements)
        {
            // A missing source schedule yields null rather than an exception, so callers must
            // check the result.
            var sourceSchedule = ElementQueries.FindViewSchedule(document, this.ScheduleToCopy);

            if (sourceSchedule is null)
                return null;

            var schedule = ElementQueries.DuplicateSchedule(sourceSchedule);

            // The duplicate starts with the source's type and is switched only when that differs
            // from the type chosen in Execute.
            if (schedule.GetTypeId() != this.ViewFamilyType.Id)
                schedule.ChangeTypeId(this.ViewFamilyType.Id);

            // The field is fetched or added before the value check, so this step runs even when no
            // filter ends up applied.
            ScheduleFilter scheduleFilter = new ScheduleFilter(
                ElementQueries.GetOrAddScheduleField(
                    schedule.Definition,
                    document,
                    this.ScheduleFilterParameterName,
                    ScheduleFieldType.Instance).FieldId, this.ScheduleFilterType);

            // The value is looked up on the instance or its type; if the parameter is absent, the
            // copy is returned with no filter added.
            if (ElementQueries.TryGetParameter(document.GetElement(elementId),
                    this.ParameterValueToAppend, out Parameter parameter, ParameterScope.InstanceOrType))
            {
                string filterValue = ElementQueries.GetParameterValueAsString(parameter, false);

                scheduleFilter.SetValue(filterValue);

                schedule.Definition.AddFilter(scheduleFilter);
            }

            return schedule;
        }
    }
}
