/*
 * Splits a starting sheet number into a text prefix and trailing digits, then finds a number that
 * no existing sheet uses. ComputeNextNumber reads a substituted prefix from element parameters
 * and, given elements, calls CreateSheets, which increments the digits while the number or the
 * sheet name clashes with a value from GetNumbersFromDocument, then reports the change. Subclasses
 * supply Name and the existing numbers. The digits in Number are state that IncrementNumber
 * changes and SubstitutedNumber and PrefixedNumber both read.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using Talnelia.Autodesk.Revit.PublicDefinitions;

namespace alleBex
{
    internal abstract class SheetGeneratorBase
    {
        private readonly string _titleBlock;
        private readonly bool _generateSheets;
        private readonly bool _openSheets;
        private string _prefix;
        private string _substitutedPrefix;

        protected abstract string Name { get; }

        public abstract IEnumerable<string> GetNumbersFromDocument(Document doc);

        internal SheetGeneratorBase(string prefix, string titleBlock, bool generateSheets, bool openSheets)
        {
            _generateSheets = generateSheets;
            _openSheets = openSheets;
            _titleBlock = titleBlock;
            string prefix_2;
            string number;
            // For example, "A-101" gives Prefix "A-" and Number "101". A value with no trailing
            // digits, such as "A-", throws here.
            if (SheetGeneratorBase.TrySplitNumber(prefix, out prefix_2, out number)) {
                Prefix = prefix_2;
                Number = number;
            }
            else
                throw new InvalidCastException(ResourceStrings.GetString(24130));
            // With an empty element set, CreateSheets is not called, so this only sets
            // SubstitutedPrefix.
            ComputeNextNumber(Array.Empty<Element>(), string.Empty);
        }

        public string TitleBlock => _titleBlock;

        public bool GenerateSheets => _generateSheets;

        public bool OpenSheets => _openSheets;

        protected string Prefix
        {
            get => _prefix;
            set => _prefix = value;
        }

        private string SubstitutedPrefix
        {
            get => _substitutedPrefix;
            set => _substitutedPrefix = value;
        }

        /// <summary>
        /// True when the prefix read from the parameters equals the prefix split from the
        /// constructor argument. CreateSheets then skips its check unless a sheet name is given.
        /// </summary>
        public bool PrefixMatches => Prefix == SubstitutedPrefix;

        private string _number;

        private string Number
        {
            get => _number;
            set => _number = value;
        }

        public static bool TrySplitNumber(string input, out string prefix, out string number)
        {
            // Reverses the input and keeps its trailing run of digits, so "B12C34" yields "34".
            var prefixChars = input.Reverse().TakeWhile(x => Char.IsDigit(x)).Reverse().ToArray();
            number = new string(prefixChars);
            int parsed;
            // A run of digits too long for an int, such as eleven digits, fails to parse. It then
            // counts as no number.
            if (!int.TryParse(number, out parsed))
                number = "";
            // When no number was found, the whole input becomes the prefix.
            prefix = input.Substring(0, input.Length - (number.Length));
            return !string.IsNullOrEmpty(number);
        }

        private string SubstitutedNumber
        {
            get => SubstitutedPrefix + Number;
        }

        public string PrefixedNumber => Prefix + Number;

        public string ComputeNextNumber(IEnumerable<Element> elements, string sheetName = null)
        {
            string prefix;
            string number;
            // The success flag is ignored. When the split fails, SubstitutedPrefix takes the whole
            // read value.
            TrySplitNumber(ReadNumberParameter(elements, Prefix, Number), out prefix, out number);
            SubstitutedPrefix = prefix;
            if (elements.Any())
            {
                CreateSheets(elements.First().Document, sheetName);
            }
            return SubstitutedNumber;
        }

        public static string ReadNumberParameter(IEnumerable<Element> elements, string prefix, string number)
        {
            prefix = ElementQueries.GetParameterValue(elements, prefix, null, (ParameterScope)(byte)IntConstants.GetValue(6128), IntConstants.GetValue(6132) != 0);
            return ElementQueries.ValueOrDefault(prefix + number, "");
        }

        public void CreateSheets(Document doc, string sheetName = null)
        {
            if (PrefixMatches && string.IsNullOrEmpty(sheetName))
                return;

            // The query is deferred, so each Any() below re-runs it against the current
            // SubstitutedNumber after IncrementNumber has changed Number; once renumbered, the
            // sheet name no longer counts, since incrementing can't move away from it.
            bool renumbered = false;
            IEnumerable<string> existing = GetNumbersFromDocument(doc)
                .Where(x => string.Equals(x, renumbered ? null : sheetName) || string.Equals(x, SubstitutedNumber));
            // Each pass re-evaluates the deferred query against the new Number. The loop ends once
            // no sheet matches.
            while (existing.Any())
            {
                IncrementNumber();
                renumbered = true;
            }

            if (renumbered)
            {
                string namedMessage = ResourceStrings.GetString(23894) + Name + ResourceStrings.GetString(23911);
                string defaultMessage = ResourceStrings.GetString(23918) + Name + ResourceStrings.GetString(23929);
                // Picks the named wording when a sheet name was passed. It ends with the number
                // that was finally chosen.
                string message = ResourceStrings.GetString(23946)
                    + Name
                    + ResourceStrings.GetString(23969)
                    + (!string.IsNullOrEmpty(sheetName) ? namedMessage : defaultMessage)
                    + ResourceStrings.GetString(24107)
                    + SubstitutedNumber;
                MessageBoxPresenter.Show(message, ResourceStrings.GetString(11424));
            }
        }

        public void IncrementNumber()
        {
            // The zero format keeps the width, so "009" becomes "010". Past all nines it widens:
            // "99" becomes "100".
            Number = (long.Parse(Number) + 1).ToString(new string('0', Number.Length));
        }
    }
}
