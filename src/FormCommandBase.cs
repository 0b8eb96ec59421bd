/*
 * Shared base for commands that open an ElementGridForm. Execute builds the form from the
 * CreatePoints callback and the subclass's IsModal flag, titles it with CommandName, binds editor
 * events to this command, and shows it as a dialog owned by the add-in window. The returned result
 * is a fixed constant, whatever happens in the dialog. Subclasses must supply IsModal and may
 * override CreatePoints, which returns null by default.
 */
#nullable disable

using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace alleBex
{
    internal abstract class FormCommandBase
        : ExternalCommandBase
    {
        private static string helpLinkUrl;
        protected FormCommandBase()
        {
        }

        /// <summary>
        /// The default tooltip is a resource prefix followed by the command name; both subclasses
        /// shown here override it.
        /// </summary>
        protected override string ToolTipText =>
            string.Concat(ResourceStrings.GetString(24985), CommandName);

        internal static string HelpLinkUrl
        {
            get => helpLinkUrl;
            set => helpLinkUrl = value;
        }

        public override string ClassName => typeof(DefaultAvailability).FullName;
        public override System.IO.Stream IconResource => ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(37117));
        protected abstract bool IsModal
        {
            get;
        }

        protected virtual IEnumerable<SurveyPoint> CreatePoints(Autodesk.Revit.DB.Document document, Autodesk.Revit.DB.Transform transform)
        {
            return null;
        }

        protected
        override Autodesk.Revit.UI.Result
            CommandResult =>
            (Autodesk.Revit.UI.Result)IntConstants.GetInt(9780);

        protected
        override Autodesk.Revit.UI.Result
            Execute(Autodesk.Revit.UI.ExternalCommandData commandData, ref string message, Autodesk.Revit.DB.ElementSet elements)
        {
            ElementGridForm form = new ElementGridForm(new Func<Autodesk.Revit.DB.Document, Autodesk.Revit.DB.Transform, IEnumerable<SurveyPoint>>(CreatePoints), IsModal);

            try
            {
                form.Text = CommandName;
                EditorEventBinder.Bind(form, this, IntConstants.GetInt(9784) != 0);
                form.ShowDialog(AddinContext.OwnerWindow);
            }
            finally
            {
                if (form != null)
                    form.Dispose();
            }

            return (Autodesk.Revit.UI.Result)IntConstants.GetInt(9788);
        }
    }
}
