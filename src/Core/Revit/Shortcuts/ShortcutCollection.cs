using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace alleBex.Core.Revit.Shortcuts
{
    /// <summary>The user's shortcuts, kept in the user's folder.</summary>
    internal class ShortcutCollection
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(UserShortcut[]));
        private List<UserShortcut> shortcuts = new List<UserShortcut>();

        /// <summary>The file of the shortcuts.</summary>
        internal static string FilePath => Path.Combine(new CommandContext().UserFolder, "UserShortcuts.xml");

        /// <summary>The stored shortcuts; none before any are stored.</summary>
        internal static ShortcutCollection Create()
        {
            var collection = new ShortcutCollection();
            if (File.Exists(FilePath))
            {
                using (FileStream file = File.OpenRead(FilePath))
                {
                    collection.shortcuts = ((UserShortcut[])Serializer.Deserialize(file)).ToList();
                }
            }
            return collection;
        }

        /// <summary>The shortcuts in their order.</summary>
        internal IEnumerable<UserShortcut> GetUserShortcuts() => shortcuts.OrderBy(s => s.Order);

        internal void SetUserShortcuts(IEnumerable<UserShortcut> userShortcuts) => shortcuts = userShortcuts.ToList();

        /// <summary>Writes the shortcuts to their file.</summary>
        internal void Store()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (FileStream file = File.Create(FilePath))
            {
                Serializer.Serialize(file, shortcuts.ToArray());
            }
        }

        /// <summary>Opens the file of each shortcut, in order; a shortcut whose file is not found is passed over.</summary>
        internal void Execute()
        {
            foreach (UserShortcut shortcut in GetUserShortcuts().Where(s => File.Exists(s.FilePath)))
            {
                Process.Start(shortcut.FilePath);
            }
        }
    }
}
