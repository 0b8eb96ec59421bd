using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Autodesk.Revit.UI;
using log4net;
using log4net.Config;
using log4net.Repository;

namespace alleBex.Core.Revit.Framework
{
    /// <summary>
    /// The add-in's application: the host calls it at start and at shutdown. It builds the ribbon from the
    /// external commands of its assembly, and starts and stops every <see cref="IAppLifecycle"/> part.
    /// </summary>
    internal abstract class ApplicationBase : IExternalApplication
    {
        private readonly List<IAppLifecycle> parts = new List<IAppLifecycle>();

        /// <summary>The application that the host has started in this domain; null before start and after shutdown.</summary>
        internal static ApplicationBase Current { get; private set; }

        /// <summary>The company name under which the add-in keeps its JSON settings.</summary>
        public static string CompanyJsonName => "alleBex";

        /// <summary>The name of the add-in's ribbon tab and panels.</summary>
        protected virtual string TabName => new CommandContext().ProductName;

        /// <summary>
        /// Whether another environment hosts the add-in inside the host's process: a script shell, an add-in
        /// manager or a runner that loaded it into an application domain of its own, where the host's ribbon
        /// is not reached. The host itself loads add-ins into the default domain. With
        /// <paramref name="includeDebugger"/> an attached debugger counts as such an environment, and with
        /// <paramref name="includeUnattended"/> a process with no interactive user.
        /// </summary>
        public static bool IsAnyEnvironmentHosting(bool includeDebugger, bool includeUnattended) =>
            !AppDomain.CurrentDomain.IsDefaultAppDomain() || includeDebugger && Debugger.IsAttached || includeUnattended && !Environment.UserInteractive;

        /// <summary>
        /// Whether a command runs in an add-in that the host has started; <paramref name="allowUnstarted"/>
        /// also lets a command run before the start.
        /// </summary>
        public static bool CommandHosted(bool allowUnstarted) => allowUnstarted || Current != null;

        /// <inheritdoc/>
        public Result OnStartup(UIControlledApplication application)
        {
            ILoggerRepository log = LogManager.GetRepository(GetType().Assembly);
            if (!log.Configured)
            {
                BasicConfigurator.Configure(log);
            }
            DebugModeSetter.SetDebugMode(false);
            Current = this;
            application.CreateRibbonTab(TabName);
            RibbonPanel ribbonPanel = application.CreateRibbonPanel(TabName, TabName);
            RibbonPanel menuPanel = application.CreateRibbonPanel(TabName);
            foreach (ExternalCommandBase command in CreateAll<ExternalCommandBase>())
            {
                command.AddButtons(ribbonPanel, menuPanel);
            }
            ElementCollector.Application = application;
            foreach (IAppLifecycle part in CreateAll<IAppLifecycle>())
            {
                parts.Add(part);
                part.OnStartup(application);
            }
            return Result.Succeeded;
        }

        /// <inheritdoc/>
        public Result OnShutdown(UIControlledApplication application)
        {
            foreach (IAppLifecycle part in Enumerable.Reverse(parts))
            {
                part.OnShutdown(application);
            }
            parts.Clear();
            Current = null;
            return Result.Succeeded;
        }

        /// <summary>
        /// An instance of every concrete class of this assembly that is a <typeparamref name="T"/>; a generic class of one
        /// type parameter, once for each concrete class of the assembly that its constraints take.
        /// </summary>
        private IEnumerable<T> CreateAll<T>()
        {
            Type[] types = GetType().Assembly.GetTypes();
            Func<Type, bool> concrete = t => !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null;
            Func<Type, Type, bool> fits = (parameter, argument) => concrete(argument) && parameter.GetGenericParameterConstraints().All(c => c.IsAssignableFrom(argument));
            Func<Type, IEnumerable<Type>> closed = t => t.GetGenericArguments().Length == 1 && (typeof(T).IsAssignableFrom(t) || t.IsSubclassOf(typeof(T)))
                ? types.Where(a => fits(t.GetGenericArguments()[0], a)).Select(a => Close(t, a)).Where(c => c != null)
                : Enumerable.Empty<Type>();
            return types.SelectMany(t => t.IsGenericTypeDefinition ? closed(t) : new[] { t })
                .Where(t => typeof(T).IsAssignableFrom(t) && concrete(t))
                .OrderBy(t => t.FullName, StringComparer.Ordinal)
                .Select(t => (T)Activator.CreateInstance(t))
                .ToList();
        }

        /// <summary><paramref name="definition"/> of <paramref name="argument"/>; null when its constraints refuse the argument.</summary>
        private static Type Close(Type definition, Type argument)
        {
            try
            {
                return definition.MakeGenericType(argument);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }
    }
}
