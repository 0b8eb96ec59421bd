// Stand-in for the host's API (Autodesk.Revit.DB schedules): schedule views with their definition, the fields
// (a parameter of the listed elements or of their types, or the count) and the filters that choose the listed
// elements, saved with the schedule in the model file (ModelXml: a <Field> and a <Filter> child per field and
// filter). A schedule lists the model elements (an assembly's part list its members) that pass its filters; the
// stand-in draws no table. The host gives each parameter an id of its own: the stand-in gives a parameter name
// the id of the model's ParameterElement of that name, else a negative id of the session.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using ArgumentException = Autodesk.Revit.Exceptions.ArgumentException;

namespace Autodesk.Revit.DB
{
    /// <summary>What a schedule field shows (the host's values; the stand-in schedules Instance, ElementType and Count).</summary>
    public enum ScheduleFieldType
    {
        Instance = 0,
        ElementType = 1,
        Count = 2,
        ViewBased = 4,
        Formula = 5,
        Percentage = 6,
        Room = 7,
        FromRoom = 8,
        ToRoom = 9,
        ProjectInfo = 10
    }

    /// <summary>How a schedule filter compares a field's value with its own (the host's values).</summary>
    public enum ScheduleFilterType
    {
        Invalid = 0,
        HasParameter = 1,
        Equal = 2,
        NotEqual = 3,
        GreaterThan = 4,
        GreaterThanOrEqual = 5,
        LessThan = 6,
        LessThanOrEqual = 7,
        Contains = 8,
        NotContains = 9,
        BeginsWith = 10,
        NotBeginsWith = 11,
        EndsWith = 12,
        NotEndsWith = 13,
        IsAssociatedWithGlobalParameter = 14,
        IsNotAssociatedWithGlobalParameter = 15,
        HasValue = 16,
        HasNoValue = 17
    }

    /// <summary>A schedule view: its definition says which fields it shows and which elements it lists.</summary>
    public class ViewSchedule : View
    {
        internal ViewSchedule() { Definition = new ScheduleDefinition(this); }

        /// <summary>The schedule's fields and filters.</summary>
        public ScheduleDefinition Definition { get; }

        internal override ViewType DefaultViewType => ViewType.Schedule;

        internal override void CopyContentTo(View copy) => Definition.CopyTo(((ViewSchedule)copy).Definition);

        /// <summary>
        /// Whether the schedule lists the element: a model element (not a type, family, view, level, plane, assembly,
        /// sheet set or view-owned element), in a part list a member of its assembly, that passes every filter.
        /// </summary>
        internal override bool Holds(Element element)
        {
            if (element.IsElementType || element is View || element is Family || element is ViewSheetSet || element is Level || element is ReferencePlane
                || element is AssemblyInstance || element.OwnerViewId != ElementId.InvalidElementId)
            {
                return false;
            }
            if (AssociatedAssemblyInstanceId != ElementId.InvalidElementId && !InAssociatedAssembly(element))
            {
                return false;
            }
            return Definition.Passes(element);
        }
    }

    /// <summary>The fields and filters of a schedule; each change needs an open transaction.</summary>
    public class ScheduleDefinition
    {
        private readonly ViewSchedule schedule;

        internal ScheduleDefinition(ViewSchedule schedule) { this.schedule = schedule; }

        internal List<ScheduleField> Fields { get; private set; } = new List<ScheduleField>();

        internal List<ScheduleFilter> Filters { get; private set; } = new List<ScheduleFilter>();

        internal Document Document => schedule.Document;

        /// <summary>
        /// The fields that the schedule can show: the count, one instance field per parameter name of the document's
        /// elements that are not types, and one type field per parameter name of those elements' types.
        /// </summary>
        public IList<SchedulableField> GetSchedulableFields()
        {
            List<Element> instances = Document.Elements.Where(e => !e.IsElementType).ToList();
            IEnumerable<Element> types = instances.Select(e => e.GetTypeId()).Distinct().Select(Document.GetElement).Where(t => t != null);
            var fields = new List<SchedulableField> { new SchedulableField(ScheduleFieldType.Count, ElementId.InvalidElementId) };
            fields.AddRange(instances.SelectMany(e => e.Parameters).Select(p => p.Definition.Name).Distinct()
                .Select(name => new SchedulableField(ScheduleFieldType.Instance, Document.ParameterIdOf(name))));
            fields.AddRange(types.SelectMany(t => t.Parameters).Select(p => p.Definition.Name).Distinct()
                .Select(name => new SchedulableField(ScheduleFieldType.ElementType, Document.ParameterIdOf(name))));
            return fields;
        }

        /// <summary>Adds a field at the end of the schedule's fields; needs an open transaction.</summary>
        public ScheduleField AddField(SchedulableField schedulableField)
        {
            if (schedulableField == null)
            {
                throw new ArgumentNullException(nameof(schedulableField));
            }
            return AddField(schedulableField.FieldType, schedulableField.ParameterId);
        }

        /// <summary>
        /// Adds a field of <paramref name="fieldType"/> showing the parameter <paramref name="parameterId"/> (for the
        /// count, InvalidElementId) at the end of the schedule's fields; needs an open transaction.
        /// </summary>
        public ScheduleField AddField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            string name = fieldType == ScheduleFieldType.Count ? ScheduleField.CountName
                : fieldType == ScheduleFieldType.Instance || fieldType == ScheduleFieldType.ElementType ? Document.ParameterNameOf(parameterId) : null;
            if (name == null)
            {
                throw new ArgumentException("The field is not a schedulable field of the schedule.", nameof(parameterId));
            }
            var field = new ScheduleField(this, Fields.Select(f => f.FieldId.IntegerValue).DefaultIfEmpty(-1).Max() + 1, fieldType, name);
            Change(() => Fields.Add(field));
            return field;
        }

        public int GetFieldCount() => Fields.Count;

        /// <summary>The field at <paramref name="index"/> in the order that the schedule shows them.</summary>
        public ScheduleField GetField(int index)
        {
            if (index < 0 || index >= Fields.Count)
            {
                throw new ArgumentException("The index is not the index of a field of the schedule.", nameof(index));
            }
            return Fields[index];
        }

        /// <summary>The field of the id <paramref name="fieldId"/>.</summary>
        public ScheduleField GetField(ScheduleFieldId fieldId) =>
            Fields.FirstOrDefault(f => f.FieldId.Equals(fieldId)) ?? throw new ArgumentException("The id is not the id of a field of the schedule.", nameof(fieldId));

        /// <summary>The ids of the fields in the order that the schedule shows them.</summary>
        public IList<ScheduleFieldId> GetFieldOrder() => Fields.Select(f => f.FieldId).ToList();

        /// <summary>Adds a copy of <paramref name="filter"/>, whose field must be a field of the schedule; needs an open transaction.</summary>
        public void AddFilter(ScheduleFilter filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException(nameof(filter));
            }
            if (!Fields.Any(f => f.FieldId.Equals(filter.FieldId)))
            {
                throw new ArgumentException("The filter's field is not a field of the schedule.", nameof(filter));
            }
            ScheduleFilter added = filter.Copy();
            Change(() => Filters.Add(added));
        }

        public int GetFilterCount() => Filters.Count;

        /// <summary>Copies of the schedule's filters, in the order they were added.</summary>
        public IList<ScheduleFilter> GetFilters() => Filters.Select(f => f.Copy()).ToList();

        /// <summary>Whether the element passes every filter.</summary>
        internal bool Passes(Element element) =>
            Filters.All(filter => filter.Passes(Fields.FirstOrDefault(f => f.FieldId.Equals(filter.FieldId))?.ValueOf(element)));

        /// <summary>Gives <paramref name="other"/> (a new schedule's definition) copies of these fields and filters.</summary>
        internal void CopyTo(ScheduleDefinition other)
        {
            other.Fields = Fields.Select(f => new ScheduleField(other, f.FieldId.IntegerValue, f.FieldType, f.GetName())).ToList();
            other.Filters = Filters.Select(f => f.Copy()).ToList();
        }

        /// <summary>Reads the fields and filters of the schedule's model file element.</summary>
        internal void Read(XElement node)
        {
            Fields = node.Elements("Field").Select(f => new ScheduleField(this, (int)f.Attribute("Id"),
                (ScheduleFieldType)Enum.Parse(typeof(ScheduleFieldType), (string)f.Attribute("Type") ?? nameof(ScheduleFieldType.Instance)), (string)f.Attribute("Name"))).ToList();
            Filters = node.Elements("Filter").Select(f =>
            {
                var filter = new ScheduleFilter(new ScheduleFieldId((int)f.Attribute("Field")), (ScheduleFilterType)Enum.Parse(typeof(ScheduleFilterType), (string)f.Attribute("Type")));
                filter.SetValue((string)f.Attribute("Value"));
                return filter;
            }).ToList();
        }

        /// <summary>The schedule's fields and filters as children of its model file element.</summary>
        internal IEnumerable<XElement> Write() =>
            Fields.Select(f => new XElement("Field", new XAttribute("Id", f.FieldId.IntegerValue), new XAttribute("Type", f.FieldType), new XAttribute("Name", f.GetName())))
                .Concat(Filters.Select(f => new XElement("Filter", new XAttribute("Field", f.FieldId.IntegerValue), new XAttribute("Type", f.FilterType),
                    f.GetStringValue() == null ? null : new XAttribute("Value", f.GetStringValue()))));

        /// <summary>Makes a change of the fields or filters, which a rollback undoes; refused outside a transaction.</summary>
        private void Change(Action change)
        {
            List<ScheduleField> oldFields = Fields.ToList();
            List<ScheduleFilter> oldFilters = Filters.ToList();
            schedule.Document.Changing(() =>
            {
                Fields = oldFields;
                Filters = oldFilters;
            });
            change();
        }
    }

    /// <summary>A field that a schedule can show: its kind and its parameter.</summary>
    public class SchedulableField
    {
        internal SchedulableField(ScheduleFieldType fieldType, ElementId parameterId)
        {
            FieldType = fieldType;
            ParameterId = parameterId;
        }

        public ScheduleFieldType FieldType { get; }

        /// <summary>The id of the field's parameter; InvalidElementId for the count.</summary>
        public ElementId ParameterId { get; }

        /// <summary>The field's name: its parameter's name, or "Count".</summary>
        public string GetName(Document document) => FieldType == ScheduleFieldType.Count ? ScheduleField.CountName : document.ParameterNameOf(ParameterId);

        public override bool Equals(object obj) => obj is SchedulableField other && other.FieldType == FieldType && other.ParameterId == ParameterId;

        public override int GetHashCode() => ((int)FieldType * 397) ^ (ParameterId?.GetHashCode() ?? 0);
    }

    /// <summary>The id of a field within its schedule.</summary>
    public class ScheduleFieldId
    {
        public ScheduleFieldId(int id) { IntegerValue = id; }

        public int IntegerValue { get; }

        public override bool Equals(object obj) => obj is ScheduleFieldId other && other.IntegerValue == IntegerValue;

        public override int GetHashCode() => IntegerValue;

        public override string ToString() => IntegerValue.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>A field that a schedule shows.</summary>
    public class ScheduleField
    {
        internal const string CountName = "Count";

        private readonly ScheduleDefinition definition;
        private readonly string name;

        internal ScheduleField(ScheduleDefinition definition, int id, ScheduleFieldType fieldType, string name)
        {
            this.definition = definition;
            this.name = name;
            FieldId = new ScheduleFieldId(id);
            FieldType = fieldType;
        }

        public ScheduleFieldId FieldId { get; }

        public ScheduleFieldType FieldType { get; }

        /// <summary>The id of the field's parameter; InvalidElementId for the count.</summary>
        public ElementId ParameterId =>
            FieldType == ScheduleFieldType.Count || definition.Document == null ? ElementId.InvalidElementId : definition.Document.ParameterIdOf(name);

        /// <summary>The field's name: its parameter's name, or "Count".</summary>
        public string GetName() => name;

        /// <summary>The field's value for <paramref name="element"/> as text; null when the element (or its type) has no such parameter.</summary>
        internal string ValueOf(Element element)
        {
            if (FieldType == ScheduleFieldType.Count)
            {
                return "1";
            }
            Element holder = FieldType == ScheduleFieldType.ElementType ? element.Document.GetElement(element.GetTypeId()) : element;
            Parameter parameter = holder?.LookupParameter(name);
            return parameter == null ? null : parameter.HasValue ? parameter.AsValueString() : "";
        }
    }

    /// <summary>A condition on a field's value that an element must meet to be listed by a schedule.</summary>
    public class ScheduleFilter
    {
        private string value;

        public ScheduleFilter(ScheduleFieldId fieldId, ScheduleFilterType filterType)
        {
            FieldId = fieldId ?? throw new ArgumentNullException(nameof(fieldId));
            FilterType = filterType;
        }

        public ScheduleFieldId FieldId { get; }

        public ScheduleFilterType FilterType { get; }

        /// <summary>Sets the text that the field's value is compared with.</summary>
        public void SetValue(string value) { this.value = value; }

        /// <summary>The text that the field's value is compared with; null when none is set.</summary>
        public string GetStringValue() => value;

        internal ScheduleFilter Copy()
        {
            var copy = new ScheduleFilter(FieldId, FilterType);
            copy.SetValue(value);
            return copy;
        }

        /// <summary>
        /// Whether a field's value passes: as numbers when both are numbers, else as text ignoring case; a missing
        /// parameter (null) counts as no value. The stand-in has no global parameters, so no field is associated with one.
        /// </summary>
        internal bool Passes(string fieldValue)
        {
            string text = fieldValue ?? "", wanted = value ?? "";
            const StringComparison comparison = StringComparison.OrdinalIgnoreCase;
            switch (FilterType)
            {
                case ScheduleFilterType.HasParameter: return fieldValue != null;
                case ScheduleFilterType.HasValue: return text.Length > 0;
                case ScheduleFilterType.HasNoValue: return text.Length == 0;
                case ScheduleFilterType.Equal: return Compare(text, wanted) == 0;
                case ScheduleFilterType.NotEqual: return Compare(text, wanted) != 0;
                case ScheduleFilterType.GreaterThan: return Compare(text, wanted) > 0;
                case ScheduleFilterType.GreaterThanOrEqual: return Compare(text, wanted) >= 0;
                case ScheduleFilterType.LessThan: return Compare(text, wanted) < 0;
                case ScheduleFilterType.LessThanOrEqual: return Compare(text, wanted) <= 0;
                case ScheduleFilterType.Contains: return text.IndexOf(wanted, comparison) >= 0;
                case ScheduleFilterType.NotContains: return text.IndexOf(wanted, comparison) < 0;
                case ScheduleFilterType.BeginsWith: return text.StartsWith(wanted, comparison);
                case ScheduleFilterType.NotBeginsWith: return !text.StartsWith(wanted, comparison);
                case ScheduleFilterType.EndsWith: return text.EndsWith(wanted, comparison);
                case ScheduleFilterType.NotEndsWith: return !text.EndsWith(wanted, comparison);
                case ScheduleFilterType.IsAssociatedWithGlobalParameter: return false;
                default: return true;
            }
        }

        private static int Compare(string a, string b)
        {
            const NumberStyles number = NumberStyles.Float;
            return double.TryParse(a, number, CultureInfo.InvariantCulture, out double x) && double.TryParse(b, number, CultureInfo.InvariantCulture, out double y)
                ? x.CompareTo(y) : string.Compare(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }

    public partial class Document
    {
        private readonly Dictionary<string, ElementId> parameterIds = new Dictionary<string, ElementId>();

        /// <summary>
        /// The id of the parameter named <paramref name="name"/>: the id of the model's ParameterElement of that name
        /// (an element of Class="ParameterElement"), else a negative id that the name keeps for the session.
        /// </summary>
        internal ElementId ParameterIdOf(string name)
        {
            Element parameterElement = Elements.FirstOrDefault(e => IsParameterElement(e) && e.Name == name);
            if (parameterElement != null)
            {
                return parameterElement.Id;
            }
            if (!parameterIds.TryGetValue(name, out ElementId id))
            {
                parameterIds[name] = id = new ElementId(-3000000 - parameterIds.Count);
            }
            return id;
        }

        /// <summary>The name of the parameter of the id <paramref name="id"/>; null when no parameter has that id.</summary>
        internal string ParameterNameOf(ElementId id)
        {
            if (id == null)
            {
                return null;
            }
            Element element = GetElement(id);
            return element != null && IsParameterElement(element) ? element.Name : parameterIds.FirstOrDefault(p => p.Value == id).Key;
        }

        private static bool IsParameterElement(Element element) => element is ParameterElement;
    }

    /// <summary>A parameter of the project, as an element: its name.</summary>
    public class ParameterElement : Element
    {
    }
}
