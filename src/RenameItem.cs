/*
 * Holds one proposed rename, which targets either a spool or a package, along with its old and new
 * names.
 */
namespace alleBex
{
    internal class RenameItem
    {
        public SpoolSheetBase Spool { get; set; }

        public IPreFabPackage PreFabPackage { get; set; }

        public string OldName { get; set; }

        /// <summary>
        /// Shows the change as "old &gt; new" between two resource strings.
        /// </summary>
        public string Label => string.Concat("Rename ", ResourceStrings.GetString(4617), OldName + " > " + NewName, ResourceStrings.GetString(34778));

        public string NewName { get; set; }
    }
}
