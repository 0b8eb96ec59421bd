using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>Gives the add-in's parts their shared objects, registers their panes with the host, and keeps the windows that commands open.</summary>
    internal static class ElementCollector
    {
        private static readonly Dictionary<Type, Func<Form>> Windows = new Dictionary<Type, Func<Form>>();

        /// <summary>What the host handed the add-in at its start.</summary>
        internal static UIControlledApplication Application { get; set; }

        /// <summary>A new <typeparamref name="T"/>, which reads what it shows as it is made.</summary>
        internal static T Get<T>() where T : new() => new T();

        /// <summary>Registers a <typeparamref name="TPane"/> showing a <typeparamref name="TData"/> as one of the host's dockable panes.</summary>
        internal static void RegisterPane<TPane, TData>() where TPane : DockablePaneBase<TData>, new() where TData : Core.Revit.SelectionFilter.FilterRecord, new()
        {
            var pane = new TPane();
            Application.RegisterDockablePane(pane.PaneId, pane.PaneTitle, pane);
        }

        /// <summary>Registers <typeparamref name="TForm"/> as the window that the command <typeparamref name="TCommand"/> opens.</summary>
        internal static void Register<TCommand, TForm>() where TCommand : ExternalCommandBase where TForm : Form, new() => Windows[typeof(TCommand)] = () => new TForm();

        /// <summary>
        /// Shows the window registered for <paramref name="command"/>, beside the host's window: the open one when
        /// there is one, else a new one.
        /// </summary>
        internal static Form ShowWindow(ExternalCommandBase command)
        {
            Func<Form> create = Windows[command.GetType()];
            Form window = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Tag == (object)create) ?? create();
            window.Tag = create;
            window.Show(AddinContext.OwnerWindow);
            window.Activate();
            return window;
        }
    }
}
