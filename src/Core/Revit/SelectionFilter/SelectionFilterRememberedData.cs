/*
 * Serializable settings kept for the selection filters; UserStoragePath joins the command
 * context's user folder with a resource-string name, giving the per-user file that startup checks
 * for.
 */
using System;
using System.IO;

namespace alleBex.Core.Revit.SelectionFilter
{
    [Serializable]
    public class SelectionFilterRememberedData
    {
        public string NetworkStoragePath { get; set; } = "";

        public string ResetViewHotKey { get; set; } = "";

        public SelectionFilterUserData[] UserData { get; set; } = Array.Empty<SelectionFilterUserData>();

        internal static string UserStoragePath =>
            Path.Combine(new CommandContext().UserFolder,
               ResourceStrings.GetString(52907));
    }
}
