using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace alleBex
{
    /// <summary>What the add-in keeps for each open document while it is open.</summary>
    internal sealed class DocumentUserSettings
    {
        private static readonly ConditionalWeakTable<Document, DocumentUserSettings> Documents = new ConditionalWeakTable<Document, DocumentUserSettings>();

        /// <summary>The settings of <paramref name="document"/>.</summary>
        internal static DocumentUserSettings Of(Document document) => Documents.GetValue(document, d => new DocumentUserSettings());

        /// <summary>Whether the views that the add-in makes are cropped, as the title sheet template picker last set it.</summary>
        internal bool ViewCropping { get; set; }

        /// <summary>The angle value that AngleSelectionCommand sets.</summary>
        internal double Angle { get; set; }

        /// <summary>The user's global settings, as the document's session holds them.</summary>
        internal object GlobalUserSettings { get; } = new GlobalUserSettingsDataBase();

        /// <summary>How the hotkey selection filter listens for keys in the document.</summary>
        internal Core.Revit.UI.HotKeySettings HotKeySettings { get; } = new Core.Revit.UI.HotKeySettings();

        /// <summary>The dialogs whose messages the user suppressed in the document.</summary>
        internal SuppressibleDialogMessage[] SuppressedMessages { get; set; } = Array.Empty<SuppressibleDialogMessage>();
    }

    /// <summary>The user's global settings of the add-in, kept in the user's folder.</summary>
    public class GlobalUserSettingsDataBase
    {
        /// <summary>The file of the settings.</summary>
        internal static string FilePath => Path.Combine(new CommandContext().UserFolder, "GlobalUserSettings.xml");

        /// <summary>Writes the settings to their file.</summary>
        internal void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            using (var file = File.Create(FilePath))
            {
                new XmlSerializer(GetType()).Serialize(file, this);
            }
        }
    }

    /// <summary>A dialog message that the user chose not to see again.</summary>
    internal class SuppressibleDialogMessage
    {
    }
}
