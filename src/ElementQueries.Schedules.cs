/*
 * Finds and extends schedule definitions. A definition's fields are read by index, one field is
 * matched by the parameter element it shows, and a field is added for a named parameter only when
 * none shows it yet. GetOrAddScheduleField resolves the name through Parameter and checks
 * FindScheduleField first. It adds a field only when that check finds none, which changes the
 * document and needs an open transaction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>
        /// Display labels for schedule filter comparisons, keyed by filter type; wrapped read-only
        /// so the shared map can't be changed.
        /// </summary>
        private static readonly IReadOnlyDictionary<ScheduleFilterType, string> ScheduleFilterLabels =
            new ReadOnlyDictionary<ScheduleFilterType, string>(new Dictionary<ScheduleFilterType, string>
            {
                { ScheduleFilterType.Equal, "Equals" },
                { ScheduleFilterType.GreaterThan, "Greator Than" },
                { ScheduleFilterType.GreaterThanOrEqual, "Greator Than or Equal to" },
                { ScheduleFilterType.LessThan, "Less Than" },
                { ScheduleFilterType.LessThanOrEqual, "Less Than or Equal to" },
                { ScheduleFilterType.NotEqual, "Not Equal to" }
            });

        public static IEnumerable<ScheduleField> GetScheduleFields(this ScheduleDefinition scheduleDefinition)
        {
            // The count is read again before each step, so a field added while enumerating is also
            // yielded.
            for (var i = 0; i < scheduleDefinition.GetFieldCount(); i++)
            {
                yield return scheduleDefinition.GetField(i);
            }
        }

        public static ScheduleField FindScheduleField(this ScheduleDefinition scheduleDefinition, ElementId schedulableFieldElementId)
        {
            // The first field whose parameter id equals the given id wins; null when no field
            // shows it.
            return scheduleDefinition.GetScheduleFields().FirstOrDefault(field => field.ParameterId.Equals(schedulableFieldElementId));
        }

        public static ScheduleField GetOrAddScheduleField
        (
            this ScheduleDefinition scheduleDefinition,
            Document doc,
            string paramName,
            ScheduleFieldType scheduleFieldType = ScheduleFieldType.Instance
        )
        {
            // An exact, case-sensitive name match; a name that no parameter element carries gives
            // null.
            ParameterElement parameter = doc.Parameter(paramName);

            // A deleted parameter element is no longer a valid object, so it is treated as
            // missing.
            if (parameter == null || !parameter.IsValidObject)
            {
                return null;
            }

            ScheduleField scheduleField = scheduleDefinition.FindScheduleField(parameter.Id);

            // Returning an existing field keeps a parameter from being scheduled twice; otherwise
            // a field of the given type (Instance by default) is added.
            return scheduleField ?? scheduleDefinition.AddField(scheduleFieldType, parameter.Id);
        }

        public static ViewSchedule FindViewSchedule
        (
            this Document doc,
            string scheduleName
        )
        {
            // Exact-case match with no extra filter; null when no schedule has that name.
            return TryFindFirstScheduleByDocumentAndNameInternal<ViewSchedule>(doc, scheduleName, null, false);
        }

        /// <summary>The parameter element named <paramref name="name"/> of <paramref name="doc"/>; null when it has none.</summary>
        internal static ParameterElement Parameter(this Document doc, string name) =>
            new FilteredElementCollector(doc).OfClass(typeof(ParameterElement)).Cast<ParameterElement>().FirstOrDefault(p => p.Name == name);

        /// <summary>The first element of class <typeparamref name="T"/> named <paramref name="name"/> (any case with <paramref name="ignoreCase"/>) that <paramref name="filter"/>, when given, accepts.</summary>
        private static T TryFindFirstScheduleByDocumentAndNameInternal<T>(Document doc, string name, Func<T, bool> filter, bool ignoreCase) where T : Element =>
            new FilteredElementCollector(doc).OfClass(typeof(T)).Cast<T>()
                .FirstOrDefault(e => string.Equals(e.Name, name, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal) && (filter == null || filter(e)));
    }
}
