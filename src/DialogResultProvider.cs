using System;
using Talnelia.Util.Logging;
using System.Windows.Forms;

namespace alleBex
{
    /// <summary>What the add-in's dialogs open on.</summary>
    internal static class DialogResultProvider
    {
        /// <summary>The window that owns the add-in's dialogs: the host's active window.</summary>
        internal static IWin32Window OwnerWindow => Form.ActiveForm;

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window Owner => OwnerWindow;

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window MainWindow => OwnerWindow;

        /// <summary>As <see cref="OwnerWindow"/>.</summary>
        internal static IWin32Window DefaultOwner => OwnerWindow;

        /// <summary>The document of the running command.</summary>
        internal static Autodesk.Revit.DB.Document ActiveDocument => ActiveDocumentProvider.Invoke();

        /// <summary>As <see cref="ActiveDocument"/>.</summary>
        internal static Autodesk.Revit.DB.Document CurrentDocument => ActiveDocument;

        /// <summary>As <see cref="ActiveDocument"/>.</summary>
        internal static Autodesk.Revit.DB.Document Document => ActiveDocument;

        /// <summary>The window of the active document.</summary>
        internal static Autodesk.Revit.UI.UIDocument ActiveUiDocument => ActiveDocumentProvider.Application?.ActiveUIDocument;

        /// <summary>The domain of the connectors that the sensors and panels connect by.</summary>
        internal static Autodesk.Revit.DB.Domain ConnectorDomain => Autodesk.Revit.DB.Domain.DomainElectrical;

        /// <summary>As <see cref="ActiveDocument"/>.</summary>
        internal static Autodesk.Revit.DB.Document Current => ActiveDocument;

        /// <summary>As <see cref="ActiveDocument"/>.</summary>
        internal static Autodesk.Revit.DB.Document ecd373a0b605007c1b9f8707eb7c0ad8e00 => ActiveDocument;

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
        internal static string ConfigurationDirectory => System.IO.Path.GetDirectoryName(typeof(DialogResultProvider).Assembly.Location);

        /// <summary>The host's session of the running command.</summary>
        internal static Autodesk.Revit.UI.UIApplication DefaultValue => ActiveDocumentProvider.Application;

        /// <summary>The user's application data folder, which older versions kept their files in.</summary>
        internal static string Value => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
    }
}
