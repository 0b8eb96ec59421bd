/*
 * Contract for a labelled dockable panel that exposes its hosting form, a settable visibility flag
 * and a refresh method.
 */
using Autodesk.Revit.UI;

namespace alleBex
{
    internal interface IPanelHost
    {
        string Label { get; }

        BaseForm Host { get; }

        DockablePane Pane { get; }

        bool IsVisible { get; set; }

        void Refresh();
    }
}
