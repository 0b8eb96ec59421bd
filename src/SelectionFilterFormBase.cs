using alleBex.Core.Revit.Framework;
using DevExpress.XtraEditors;

namespace alleBex
{
    /// <summary>The base of the add-in's dialogs; a configuration editor keeps the configuration that it opened on.</summary>
    internal class SelectionFilterFormBase : XtraForm
    {
        /// <summary>The configuration's JSON as the editor last stored it, to tell whether it has changed.</summary>
        internal string StoredJson { get; set; }

        /// <summary>The configuration that the editor opened on.</summary>
        internal ConfigurationDataBase Configuration { get; private set; }

        /// <summary>Opens the editor on <paramref name="configuration"/>.</summary>
        internal void Initialize(ConfigurationDataBase configuration) => Configuration = configuration;

        /// <summary>Prepares the form's data before it shows.</summary>
        public virtual void Initialize()
        {
        }

        /// <summary>Whether the form offers to go back a step.</summary>
        public virtual bool CanGoBack => false;

        /// <summary>Shows the form as a dialog.</summary>
        public virtual System.Windows.Forms.DialogResult RunDialog() => ShowDialog();

        /// <summary>The file that the form has the user choose; null when it offers none.</summary>
        internal string GetSelectedFile() => null;

        /// <summary>Asks the user to confirm what the form has selected; nothing is left to confirm here, so OK.</summary>
        internal System.Windows.Forms.DialogResult ShowSelection() => System.Windows.Forms.DialogResult.OK;

        /// <summary>Takes the confirmed selection: the form closes with OK.</summary>
        internal void ApplySelection() => DialogResult = System.Windows.Forms.DialogResult.OK;

        /// <summary>Whether the editor's settings can be kept; an editor with rules tells the user of the first that fails.</summary>
        internal virtual bool ValidateSettings() => BindingExtensions.GetBinding(this).Validate();
    }
}
