using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex.Core.Revit.SelectionFilter
{
    /// <summary>What a filter does with the elements that it matches.</summary>
    public enum SelectionFilterAction
    {
        /// <summary>Not set: the caller's action applies.</summary>
        None,

        /// <summary>Selects the elements.</summary>
        Select,

        /// <summary>Selects the elements and opens their properties.</summary>
        EditProperties
    }

    /// <summary>What a rule of a filter reads from an element.</summary>
    public enum SelectionFilterOperand
    {
        Parameter,
        Name,
        Category,
        Level,
        Id
    }

    /// <summary>How a rule compares what it reads with its value.</summary>
    public enum SelectionFilterOperator
    {
        None,
        Equals,
        NotEquals,
        Contains,
        NotContains,
        BeginsWith,
        NotBeginsWith,
        EndsWith,
        NotEndsWith,
        Greater,
        GreaterOrEqual,
        Less,
        LessOrEqual,
        HasValue,
        HasNoValue
    }

    /// <summary>One rule of a filter, joined to the rules before it by And or Or.</summary>
    [Serializable]
    public class SelectionFilterOperation
    {
        /// <summary>True joins the rule by And, false by Or; the first rule's join is not read.</summary>
        public bool AndOr { get; set; } = true;

        /// <summary>The parameter that a <see cref="SelectionFilterOperand.Parameter"/> rule reads.</summary>
        public string ParameterName { get; set; } = "";

        public SelectionFilterOperator Operator { get; set; } = SelectionFilterOperator.Equals;

        /// <summary>What the rule reads from an element.</summary>
        public SelectionFilterOperand InputType { get; set; }

        public string Value { get; set; } = "";

        /// <summary>Whether <paramref name="element"/> passes the rule.</summary>
        internal bool Matches(Element element)
        {
            string text = Read(element);
            bool isNumber = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number);
            double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out double limit);
            switch (Operator)
            {
                case SelectionFilterOperator.Equals: return string.Equals(text, Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.NotEquals: return !string.Equals(text, Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.Contains: return text != null && text.IndexOf(Value, StringComparison.OrdinalIgnoreCase) >= 0;
                case SelectionFilterOperator.NotContains: return text == null || text.IndexOf(Value, StringComparison.OrdinalIgnoreCase) < 0;
                case SelectionFilterOperator.BeginsWith: return text != null && text.StartsWith(Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.NotBeginsWith: return text == null || !text.StartsWith(Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.EndsWith: return text != null && text.EndsWith(Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.NotEndsWith: return text == null || !text.EndsWith(Value, StringComparison.OrdinalIgnoreCase);
                case SelectionFilterOperator.Greater: return isNumber && number > limit;
                case SelectionFilterOperator.GreaterOrEqual: return isNumber && number >= limit;
                case SelectionFilterOperator.Less: return isNumber && number < limit;
                case SelectionFilterOperator.LessOrEqual: return isNumber && number <= limit;
                case SelectionFilterOperator.HasValue: return !string.IsNullOrEmpty(text);
                case SelectionFilterOperator.HasNoValue: return string.IsNullOrEmpty(text);
                default: return false;
            }
        }

        private string Read(Element element)
        {
            switch (InputType)
            {
                case SelectionFilterOperand.Name: return element.Name;
                case SelectionFilterOperand.Category: return element.Category?.Name;
                case SelectionFilterOperand.Level: return element.Document.GetElement(element.LevelId)?.Name;
                case SelectionFilterOperand.Id: return element.Id.IntegerValue.ToString(CultureInfo.InvariantCulture);
                default:
                    Parameter parameter = element.LookupParameter(ParameterName);
                    return parameter == null || !parameter.HasValue ? null : parameter.StorageType == StorageType.String ? parameter.AsString() : parameter.AsValueString();
            }
        }
    }

    /// <summary>
    /// A named selection filter: the categories that it searches and the rules that an element of them must
    /// pass, and what it does with the elements that it matches.
    /// </summary>
    [Serializable]
    public class SelectionFilter
    {
        public string Name { get; set; } = "";
        public string Group { get; set; } = "";
        public string SubGroup { get; set; } = "";

        /// <summary>Whether the filter comes from the shared network store rather than the user's own.</summary>
        public bool IsNetworkFilter { get; set; }

        /// <summary>What the filter does; None leaves it to the caller.</summary>
        public SelectionFilterAction SelectionFilterAction { get; set; }

        /// <summary>The names of the categories that the filter searches; none searches every category.</summary>
        public List<string> Categories { get; set; } = new List<string>();

        public List<SelectionFilterOperation> Operations { get; set; } = new List<SelectionFilterOperation>();

        /// <summary>The ids of the elements of <paramref name="document"/> that the filter matches.</summary>
        internal List<ElementId> Match(Document document) =>
            new FilteredElementCollector(document)
                .Where(e => e.Category != null && (Categories.Count == 0 || Categories.Contains(e.Category.Name)))
                .Where(e => Operations.Count == 0 || Operations.Skip(1).Aggregate(Operations[0].Matches(e), (passed, rule) => rule.AndOr ? passed && rule.Matches(e) : passed || rule.Matches(e)))
                .Select(e => e.Id)
                .ToList();

        /// <summary>Does <paramref name="action"/> with the elements of <paramref name="document"/>'s model that the filter matches.</summary>
        internal void FilterAction(SelectionFilterAction action, UIDocument document)
        {
            document.Selection.SetElementIds(Match(document.Document));
            if (action == SelectionFilterAction.EditProperties)
            {
                document.Application.PostCommand(RevitCommandId.LookupPostableCommandId(PostableCommand.Properties));
            }
        }

        /// <summary>The filter as XML.</summary>
        internal string GetXml()
        {
            using (var writer = new System.IO.StringWriter(CultureInfo.InvariantCulture))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(SelectionFilter)).Serialize(writer, this);
                return writer.ToString();
            }
        }

        /// <summary>The filter in a few words: its name, else its categories.</summary>
        internal string GetShortSummary() => string.IsNullOrEmpty(Name) ? string.Join(", ", Categories) : Name;

        public override string ToString() => GetShortSummary();
    }

    /// <summary>Reads filters back from their XML.</summary>
    internal static class SelectionFilterUI
    {
        /// <summary>The filter that <paramref name="xml"/> holds; null for none.</summary>
        internal static SelectionFilter FromXml(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return null;
            }
            using (var reader = new System.IO.StringReader(xml))
            {
                return (SelectionFilter)new System.Xml.Serialization.XmlSerializer(typeof(SelectionFilter)).Deserialize(reader);
            }
        }
    }
}
