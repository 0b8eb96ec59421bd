using System;
using Talnelia.Util.Logging;
using System.Windows.Forms;

namespace alleBex
{
    /// <summary>What the add-in runs in: the window that owns its dialogs, the host's session and active document, and its folders and log.</summary>
    internal static class AddinContext
    {
        /// <summary>The window that owns the add-in's dialogs: the host's active window.</summary>
        internal static IWin32Window OwnerWindow => Form.ActiveForm;

        /// <summary>The document of the running command.</summary>
        internal static Autodesk.Revit.DB.Document ActiveDocument => ActiveDocumentProvider.Get();

        /// <summary>The window of the active document.</summary>
        internal static Autodesk.Revit.UI.UIDocument ActiveUiDocument => ActiveDocumentProvider.Application?.ActiveUIDocument;

        /// <summary>The domain of the connectors that the sensors and panels connect by.</summary>
        internal static Autodesk.Revit.DB.Domain ConnectorDomain => Autodesk.Revit.DB.Domain.DomainElectrical;

        /// <summary>What parts a message's paragraphs.</summary>
        internal static string Separator => Environment.NewLine;

        /// <summary>
        /// The log of <paramref name="type"/>'s work, named <paramref name="name"/> in its messages: the add-in's log
        /// file, as its log configuration beside the add-in sets it, in the user's folder.
        /// </summary>
        internal static Talnelia.Util.Logging.Logger CreateLogger(Type type, string name) =>
            new Talnelia.Util.Logging.Logger(System.IO.Path.Combine(ConfigurationDirectory, "alleBex.log4net.config"), type.Typename() + "." + name,
                new System.Collections.Generic.Dictionary<string, string> { ["LogFolder"] = new CommandContext().UserFolder });

        /// <summary>The folder of the add-in's shared configuration files: the folder of its assembly.</summary>
        internal static string ConfigurationDirectory => System.IO.Path.GetDirectoryName(typeof(AddinContext).Assembly.Location);

        /// <summary>The host's session of the running command.</summary>
        internal static Autodesk.Revit.UI.UIApplication Application => ActiveDocumentProvider.Application;

        /// <summary>The user's application data folder, which older versions kept their files in.</summary>
        internal static string ApplicationDataFolder => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    }
}
