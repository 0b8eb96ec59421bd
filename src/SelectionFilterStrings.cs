/*
 * Supplies the display text for filter operands and operators, plus two small helpers. The static
 * constructor builds both tables once, each key a constant cast to the enum and each value a
 * resource string; Dictionary.Add throws on a repeated key, which would fail the type's
 * initialization. IsOperatorValid decides an operator's validity from constant comparisons, and
 * LocalizeBoolean turns parsed booleans into localized words.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using alleBex.Core.Revit.SelectionFilter;
using Document = Autodesk.Revit.DB.Document;

namespace alleBex
{
    internal static class SelectionFilterStrings
    {
        /// <summary>
        /// Five entries are added, the count of SelectionFilterOperand members.
        /// </summary>
        private static readonly Dictionary<SelectionFilterOperand, string> operandStrings;
        /// <summary>
        /// Fourteen entries are added for the fifteen SelectionFilterOperator members, so at least
        /// one operator has no text here.
        /// </summary>
        private static readonly Dictionary<SelectionFilterOperator, string> operatorStrings;

        /// <summary>
        /// Both properties return the live tables, so a caller that changes one changes it for
        /// every later caller.
        /// </summary>
        public static Dictionary<SelectionFilterOperand, string> OperandStrings =>
            operandStrings;

        public static Dictionary<SelectionFilterOperator, string> OperatorStrings =>
            operatorStrings;

        static SelectionFilterStrings()
        {
            var operandTable =
                new Dictionary<SelectionFilterOperand, string>();
            // The keys are not the enum literals but constants cast to the enum, so which members
            // the table covers rests on those constants.
            operandTable.Add((SelectionFilterOperand) IntConstants.Get(14788),
                ResourceStrings.GetString(52280));
            operandTable.Add((SelectionFilterOperand) IntConstants.Get(14792),
                ResourceStrings.GetString(52309));
            operandTable.Add((SelectionFilterOperand) IntConstants.Get(14796),
                ResourceStrings.GetString(52342));
            operandTable.Add((SelectionFilterOperand) IntConstants.Get(14800),
                ResourceStrings.GetString(52383));
            operandTable.Add((SelectionFilterOperand) IntConstants.Get(14804),
                ResourceStrings.GetString(52432));
            operandStrings = operandTable;
            var operatorTable =
                new Dictionary<SelectionFilterOperator, string>();
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14808),
                ResourceStrings.GetString(52485));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14812),
                ResourceStrings.GetString(52508));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14816),
                ResourceStrings.GetString(52539));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14820),
                ResourceStrings.GetString(52556));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14824),
                ResourceStrings.GetString(52589));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14828),
                ResourceStrings.GetString(52612));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14832),
                ResourceStrings.GetString(52651));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14836),
                ResourceStrings.GetString(52670));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14840),
                ResourceStrings.GetString(52705));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14844),
                ResourceStrings.GetString(52736));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14848),
                ResourceStrings.GetString(52791));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14852),
                ResourceStrings.GetString(52816));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14856),
                ResourceStrings.GetString(52865));
            operatorTable.Add((SelectionFilterOperator) IntConstants.Get(14860),
                ResourceStrings.GetString(52882));
            operatorStrings = operatorTable;
        }

        public static bool IsOperatorValid(
            this SelectionFilterOperator selectionFilterOperator)
        {
            // Trace: for an operator other than the first constant, the result is true only when
            // its equality with the second constant, as 1 or 0, equals the third constant; the
            // first constant itself gets the fourth constant's truth.
            if ((int) selectionFilterOperator != IntConstants.Get(14772))
                return ((int) selectionFilterOperator == IntConstants.Get(14776) ? 1 : 0) ==
                       IntConstants.Get(14780);
            return IntConstants.Get(14784) != 0;
        }

        /// <summary>
        /// Any string that ElementQueries.TryParseBoolean accepts becomes one of two localized
        /// words, chosen by its parsed value; anything else comes back unchanged.
        /// </summary>
        internal static string LocalizeBoolean(string value)
        {
            if (ElementQueries.TryParseBoolean(value,
                out var parsed))
            {
                if (!parsed)
                    return ResourceStrings.GetString(52268);
                return ResourceStrings.GetString(52273);
            }
            return value;
        }
    }
}
