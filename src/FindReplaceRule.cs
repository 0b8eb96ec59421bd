/*
 * Builds one lazily yielded rename proposal for each spool and package pair in the options,
 * replacing FindText with ReplaceText in either the package's PDF name or the spool's name, then
 * passing the result through ElementQueries.Sanitize. An empty or null FindText leaves the name
 * unchanged before sanitizing, and a null ReplaceText deletes the matches.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace alleBex
{
    internal class FindReplaceRule : ExportProvider
    {
        public string FindText { get; set; }
        public string ReplaceText { get; set; }
        public bool MatchCase { get; set; }

        /// <summary>
        /// The rule counts as enabled only while the looked-up constant is nonzero.
        /// </summary>
        public override bool IsEnabled => IntConstants.GetValue(9352) != 0;

        public override IEnumerable<RenameItem> GetExportItems(ReplaceOptions options)
        {
            foreach (var (spool, package) in options)
            {
                // One flag chooses the target for every pair, so each item carries either
                // PreFabPackage or Spool, never both.
                if (options.RenamePackages)
                {
                    // Without MatchCase, the find text is escaped so it matches literally,
                    // ignoring case, and "$" in the replacement is doubled so it is inserted as
                    // is. For example, find "ab" with replacement "x$1" turns "ABc" into "x$1c".
                    // With MatchCase, string.Replace matches case-sensitively.
                    yield return new RenameItem
                    {
                        PreFabPackage = package,
                        OldName = package.GetPdfName(),
                        NewName = ElementQueries.Sanitize(
                            !MatchCase
                                ? (string.IsNullOrEmpty(FindText)
                                    ? package.GetPdfName()
                                    : Regex.Replace(package.GetPdfName(), Regex.Escape(FindText), (ReplaceText ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase))
                                : (string.IsNullOrEmpty(FindText) ? package.GetPdfName() : package.GetPdfName().Replace(FindText, ReplaceText ?? "")),
                            "")
                    };
                }
                else
                {
                    yield return new RenameItem
                    {
                        Spool = spool,
                        OldName = spool.SpoolName,
                        NewName = ElementQueries.Sanitize(
                            !MatchCase
                                ? (string.IsNullOrEmpty(FindText)
                                    ? spool.SpoolName
                                    : Regex.Replace(spool.SpoolName, Regex.Escape(FindText), (ReplaceText ?? "").Replace("$", "$$"), RegexOptions.IgnoreCase))
                                : (string.IsNullOrEmpty(FindText) ? spool.SpoolName : spool.SpoolName.Replace(FindText, ReplaceText ?? "")),
                            "")
                    };
                }
            }
        }

        public override string GetFileName()
        {
            // The resource format receives the find text, the MatchCase flag and the replacement
            // text as arguments 0, 1 and 2.
            return string.Format(ResourceStrings.GetString(34693), FindText, MatchCase, ReplaceText);
        }
    }
}
