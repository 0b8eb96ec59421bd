// Stand-in for the host program's part in running an add-in: it reads the .addin manifests beside it,
// loads each add-in's assembly and application class, calls OnStartup with the ribbon to fill, tells which
// buttons are available, runs a button's command as the host does, and calls OnShutdown.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitApplication = Autodesk.Revit.ApplicationServices.Application;

namespace Host
{
    /// <summary>The host's session: the open model, the loaded add-ins and their ribbon.</summary>
    public class AddinHost
    {
        private readonly List<IExternalApplication> applications = new List<IExternalApplication>();
        private readonly List<Assembly> assemblies = new List<Assembly>();

        /// <summary>Opens the model file, or none when <paramref name="modelPath"/> is null.</summary>
        public AddinHost(string modelPath)
        {
            Application = new RevitApplication();
            UIApplication = new UIApplication(Application);
            if (modelPath != null)
            {
                UIApplication.ActiveUIDocument = new UIDocument(Application.OpenDocumentFile(modelPath));
            }
        }

        public RevitApplication Application { get; }
        public UIApplication UIApplication { get; }
        public UIControlledApplication Ribbon { get; } = new UIControlledApplication();
        public Document Document => UIApplication.ActiveUIDocument?.Document;
        public IEnumerable<PushButton> Buttons => Ribbon.Panels.SelectMany(p => p.Items.OfType<PushButton>());

        /// <summary>Loads and starts every add-in whose manifest lies in <paramref name="folder"/>.</summary>
        public void LoadAddins(string folder)
        {
            foreach (string manifest in Directory.GetFiles(folder, "*.addin"))
            {
                foreach (XElement addin in XDocument.Load(manifest).Root.Elements("AddIn").Where(a => (string)a.Attribute("Type") == "Application"))
                {
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, (string)addin.Element("Assembly")));
                    assemblies.Add(assembly);
                    var application = (IExternalApplication)Activator.CreateInstance(assembly.GetType((string)addin.Element("FullClassName"), true));
                    applications.Add(application);
                    application.OnStartup(Ribbon);
                }
            }
        }

        /// <summary>
        /// Whether a button is enabled: it is, and its availability class says so, or, with none (or a name that
        /// names no class of its assembly), a document is open.
        /// </summary>
        public bool IsAvailable(PushButton button)
        {
            if (!button.Enabled)
            {
                return false;
            }
            Type availabilityClass = null;
            try
            {
                availabilityClass = string.IsNullOrEmpty(button.AvailabilityClassName) ? null : Assembly.LoadFrom(button.AssemblyName).GetType(button.AvailabilityClassName, false);
            }
            catch (ArgumentException)
            {
            }
            if (availabilityClass == null)
            {
                return Document != null;
            }
            var availability = (IExternalCommandAvailability)Activator.CreateInstance(availabilityClass);
            return availability.IsCommandAvailable(UIApplication, new CategorySet());
        }

        /// <summary>
        /// Runs the command of the button whose class is <paramref name="className"/> (full or short name), as the
        /// button or a keyboard shortcut does; a hidden button's command runs too.
        /// </summary>
        /// <summary>A command's class name as a command line names it: a generic command as Name&lt;Argument&gt;, without namespaces in the brackets.</summary>
        private static string ShortName(string className)
        {
            int tick = className.IndexOf('`');
            if (tick < 0)
            {
                return className;
            }
            string argument = className.Substring(className.IndexOf("[[", StringComparison.Ordinal) + 2).Split(',')[0];
            return className.Substring(0, tick) + "<" + argument.Substring(argument.LastIndexOf('.') + 1) + ">";
        }

        public Result Run(string className, out string message)
        {
            message = string.Empty;
            PushButton button = Buttons.Where(b => b.ClassName == className || ShortName(b.ClassName).EndsWith("." + className) || ShortName(b.ClassName).Split('<')[0].EndsWith("." + className))
                .OrderBy(b => b.Visible ? 0 : 1).FirstOrDefault();
            if (button == null)
            {
                message = "No button runs " + className + ".";
                return Result.Failed;
            }
            if (!IsAvailable(button))
            {
                message = "The command " + className + " is not available.";
                return Result.Failed;
            }
            var command = (IExternalCommand)Activator.CreateInstance(Assembly.LoadFrom(button.AssemblyName).GetType(button.ClassName, true));
            try
            {
                return command.Execute(new ExternalCommandData(UIApplication), ref message, new ElementSet());
            }
            catch (Exception e)
            {
                message = e.ToString();
                return Result.Failed;
            }
        }

        /// <summary>Stops every add-in, last started first.</summary>
        public void Shutdown()
        {
            foreach (IExternalApplication application in Enumerable.Reverse(applications))
            {
                application.OnShutdown(Ribbon);
            }
            applications.Clear();
        }
    }
}
