/*
 * Base for spool commands that run the generator steps and then show a modal form, built by the
 * subclass, that lets the user edit settings. The form must derive from SelectionFilterFormBase.
 * It is bound to this command before it is shown, and it is always disposed afterwards.
 */
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    internal abstract class SpoolCommandBase : ExternalCommandBase
    {
        protected abstract object CreateForm();

        public override string Description => string.Concat(ResourceStrings.GetString(24985), CommandTitle);

        protected override Result CommandResult => (Result)IntConstants.Get(6236);

        internal static System.Func<DialogResult> OpenSpoolConfiguration { get; set; }

        protected override Result Execute(ExternalCommandData commandData, ref string message,
            ElementSet elements)
        {
            GeneratorStepRunner.Run();

            // The cast throws if a subclass's CreateForm returns a form of any other type.
            var form = (SelectionFilterFormBase)CreateForm();

            try
            {
                // Binding happens before ShowDialog, so the form's events are wired to this
                // command while the dialog is open.
                EditorEventBinder.Bind(form, this, IntConstants.Get(6240) != 0);

                form.ShowDialog(AddinContext.OwnerWindow);
            }
            finally
            {
                // Runs even if binding or showing the dialog throws, so the form is never left
                // undisposed.
                form?.Dispose();
            }

            return (Result)IntConstants.Get(6244);
        }
    }
}
