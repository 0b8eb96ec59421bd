using Talnelia.Util.Logging;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace alleBex
{
    internal abstract class TitleBlockBase<V, P> where V : ViewSetBase<P, V> where P : TitleBlockBase<V, P>
    {
        public Document Document { get; private set; }

        public Family TitleBlockFamily { get; protected set; }

        protected string TitleBlockFamilyName { get; set; }

        public ElementId ViewportTypeId { get; set; } = Plugin.Instance.PreferencesIni.ViewportTypeID;

        protected Logger DebugLog { get; set; }

        protected V Views { get; set; }

        public static bool PromptOnConfigError { get; set; } = true;

        protected bool AssignTemplate { get; set; } = false;

        /// <summary>
        /// Checks settings specific to the derived type, adding any problems to the list of errors.
        /// </summary>
        protected abstract bool ValidateConfig(ref List<string> errors);

        /// <summary>
        /// Performs one-time initialization.
        /// </summary>
        public virtual void Initialize(Document doc, string titleBlockFamilyName, Logger debugLog)
        {
            this.Document = doc;
            this.TitleBlockFamilyName = titleBlockFamilyName;
            this.DebugLog = debugLog;
        }

        /// <summary>
        /// Performs common checking steps and calls an abstract method for checking errors specific to the type of copier.
        /// </summary>
        public virtual bool Run()
        {
            ErrorState state;
            // Every field of the struct must be assigned before it can be passed by ref.
            state.Errors = new List<string>();

            // Check for required revit families.
            this.TitleBlockFamily = ElementQueries.FindFamily(this.Document, this.TitleBlockFamilyName, "", new FamilyLoadOptions());
            // A missing family is reported only when a name was given, so an empty name skips the
            // check.
            if (!string.IsNullOrEmpty(this.TitleBlockFamilyName) && this.TitleBlockFamily == null)
                state.Errors.Add($"Expected a Revit family with name '{TitleBlockFamilyName}', but none was found in project.");

            // Check specific settings written by derived class.
            if (!ValidateConfig(ref state.Errors))
            {
                MessageBoxPresenter.ShowMessage(BuildErrorMessage("The following copier settings could not be found:", ref state), "File Copier");
                return false;
            }

            if (state.Errors.Any())
            {
                // Possible bad paths exist, warn the user but allow copier to continue.
                if (TitleBlockBase<V, P>.PromptOnConfigError)
                {
                    if (MessageBoxPresenter.Confirm(BuildErrorMessage("Continue copying? The following deliverable settings could not be found:", ref state), "Warning"))
                    {
                        return true;
                    }
                }

                // Prevent this from being shown again if checking multiple copiers (e.g. PDFs as well as Models).
                TitleBlockBase<V, P>.PromptOnConfigError = false;
                // This flag is static per closed generic type. Once it is false, every later run
                // of the same instantiation with errors returns false without asking. A declined
                // prompt also clears it.
                return false;
            }

            return true;
        }

        public virtual bool CanPlaceViewport(View sourceView, TagCommandBase activeSet, int destinationCount)
        {
            return true;
        }

        private static string BuildErrorMessage(string header, ref TitleBlockBase<V, P>.ErrorState state)
        {
            string message = header;
            string separator = "\n";
            string lineSeparator = "\n";
            // The empty leading entry puts a blank line after the header. Union also drops
            // duplicate errors: header "H" with errors "a","a" gives "H\n\na".
            string[] leading = new string[1];
            leading[0] = "";
            return String.Concat(message, separator, string.Join(lineSeparator, Enumerable.Union(leading, state.Errors)));
        }

        [StructLayout(LayoutKind.Auto)]
        private struct ErrorState
        {
            public List<string> Errors;
        }
    }
}
