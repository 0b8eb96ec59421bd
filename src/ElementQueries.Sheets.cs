using System;
using System.Linq;
using Autodesk.Revit.DB;
using Talnelia.Autodesk.Revit.PublicDefinitions;

namespace alleBex
{
    internal static partial class ElementQueries
    {
        /// <summary>
        /// The parameter <paramref name="name"/> of <paramref name="element"/> where <paramref name="scope"/> looks:
        /// on the element itself with Instance, then on its type with Type.
        /// </summary>
        internal static bool TryGetParameter(Element element, string name, out Parameter parameter, ParameterScope scope)
        {
            parameter = null;
            if (element == null || name == null)
            {
                return false;
            }
            if (scope.HasFlag(ParameterScope.Instance))
            {
                parameter = element.LookupParameter(name);
            }
            if (parameter == null && scope.HasFlag(ParameterScope.Type))
            {
                parameter = element.Document.GetElement(element.GetTypeId())?.LookupParameter(name);
            }
            return parameter != null;
        }

        /// <summary>The value of the parameter <paramref name="name"/> as <typeparamref name="T"/>; <paramref name="defaultValue"/> when it has none.</summary>
        internal static T GetParameterValue<T>(Element element, string name, T defaultValue, ParameterScope scope)
        {
            if (!TryGetParameter(element, name, out Parameter parameter, scope) || !parameter.HasValue)
            {
                return defaultValue;
            }
            object value = parameter.StorageType == StorageType.String ? (object)parameter.AsString()
                : parameter.StorageType == StorageType.Integer ? parameter.AsInteger()
                : parameter.StorageType == StorageType.Double ? parameter.AsDouble()
                : (object)parameter.AsValueString();
            return value is T typed ? typed : (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>The parameter's value as text: its string, else its value string; with <paramref name="emptyAsNull"/>, null for no value.</summary>
        internal static string GetParameterValueAsString(Parameter parameter, bool emptyAsNull)
        {
            string text = parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
            return emptyAsNull && string.IsNullOrEmpty(text) ? null : text ?? "";
        }

        /// <summary>Whether <paramref name="element"/>'s parameter <paramref name="name"/> has <paramref name="value"/>'s text, in any case with <paramref name="ignoreCase"/>.</summary>
        internal static bool MatchesParameter(Element element, string name, object value, bool ignoreCase, ParameterScope scope) =>
            TryGetParameter(element, name, out Parameter parameter, scope)
            && string.Equals(GetParameterValueAsString(parameter, false), Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture), ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);

        /// <summary>The parameter element named <paramref name="name"/>.</summary>
        internal static ParameterElement FindParameterElement(Document document, string name) => document.Parameter(name);

        /// <summary>The title block on <paramref name="sheet"/>.</summary>
        internal static FamilyInstance GetTitleBlock(ViewSheet sheet) => GetSheetInstance(sheet) as FamilyInstance;

        /// <summary>The name of <paramref name="instance"/>'s family.</summary>
        internal static string GetName(FamilyInstance instance) => instance.Symbol?.Family?.Name ?? instance.Name;

        /// <summary>A copy of <paramref name="schedule"/>; needs an open transaction.</summary>
        internal static ViewSchedule DuplicateSchedule(ViewSchedule schedule) =>
            (ViewSchedule)schedule.Document.GetElement(schedule.Duplicate(ViewDuplicateOption.Duplicate));

        /// <summary><paramref name="name"/> with each character that a name or file name can't hold replaced by <paramref name="replacement"/>.</summary>
        internal static string Sanitize(string name, string replacement) =>
            string.Concat((name ?? "").Select(c => System.IO.Path.GetInvalidFileNameChars().Contains(c) || "{}[]|;<>?`~:\\\"*".IndexOf(c) >= 0 ? replacement : c.ToString()));
    }
}
