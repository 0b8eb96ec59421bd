/*
 * Runs the sleeve placement command in a Revit document. It resets the shared SleevePlacer,
 * gathers the MEP elements and host elements it needs, and opens MainSleeveForm to get manual
 * sleeve parameters. After the form returns OK, it pairs each MEP element with the host wall
 * thicknesses to build sleeve placements. It may ask whether to combine sleeves, then creates them
 * in one CreateSleeves call. Cancelling at any step returns Cancelled. The form is disposed on
 * every path once it has been built.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using alleBex.Core.Revit.Sleeves;
using alleBex.Core.Revit.Sleeves.Forms;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace alleBex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class PlaceSleevesCommand : ExternalCommandBase
    {
        /// <summary>
        /// Static, so one value is shared by every instance of this command; this class never
        /// assigns it, so it stays null until something sets HelpLinkUrl.
        /// </summary>
        private static string helpLinkUrl;
        protected override string ButtonText
        {
            get { return ResourceStrings.GetString(73593); }
        }

        protected override string LongDescription
        {
            get { return ResourceStrings.GetString(73620); }
        }
        internal static string HelpLinkUrl
        {
            get { return helpLinkUrl; }
            set { helpLinkUrl = value; }
        }

        public override string CommandName
        {
            get { return nameof(PlaceSleevesCommand); }
        }

        public override Stream IconResource
        {
            get
            {
                return Assembly.GetExecutingAssembly()
                    .GetManifestResourceStream(ResourceStrings.GetString(73960));
            }
        }


        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            // Reset runs before anything is read from the singleton, so GetFamilyLookup and the
            // later calls start from a cleared placer.
            SleevePlacer.Instance.Reset();
            UIDocument uidoc = commandData.Application.ActiveUIDocument;
            var doc = uidoc.Document;
            var useActiveView = EditorEventBinder.IsActiveViewOnly(uidoc);
            var settings = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);
            var placer = SleevePlacer.Instance;
            Dictionary<string, string[]> createdTypes = placer.GetFamilyLookup(false);
            Element[] mepElements = placer.GetSleeveElements(doc, false);
            // A null array means the selection was abandoned, and the command stops before any
            // form is built.
            if (mepElements == null)
                return Result.Cancelled;
            Element[] hostElements = SleevePlacer.SelectSleeves(doc, useActiveView, false);
            if (hostElements == null)
                return Result.Cancelled;

            MainSleeveForm form = new MainSleeveForm(doc, settings, ResourceStrings.GetString(73995), createdTypes,
                settings.CommonInsulationParameters);
            try
            {
                EditorEventBinder.LaunchForm(form, this, true);
                if (form.DialogResult == DialogResult.OK)
                {
                    ManualSleeveParameters manualSleeveParameters = form.ManualSleeveParameters;
                    // The query is lazy, and walls.ToArray() runs once per MEP element below, so
                    // new WallThickness objects are built for each element.
                    IEnumerable<WallThickness> walls = hostElements.Select(element => new WallThickness(element));
                    // Nothing is computed until placements.ToArray() inside the try below. Cast
                    // then throws if any item returned by GetSleeveTypes is not a SleeveInstance.
                    IEnumerable<SleeveInstance> placements = mepElements
                        .SelectMany(element => SleevePlacer.GetSleeveTypes(null, element, walls.ToArray()))
                        .Cast<SleeveInstance>();
                    bool combineSleeves = false;
                    // The grouping question is only asked when there are at least two MEP elements
                    // and the form allowed grouping; otherwise sleeves are never combined.
                    if (mepElements.Length > 1)
                    {
                        if (manualSleeveParameters.AllowGrouping)
                        {
                            string[] options = new string[2];
                            options[0] = ResourceStrings.GetString(74008);
                            options[1] = ResourceStrings.GetString(74045);
                            string choice = EditorEventBinder.ShowOptions<string>(
                                options.ToDictionary(option => option, option => option), null, OwnerWindow,
                                CommandName, ResourceStrings.GetString(74060), ResourceStrings.GetString(74352),
                                ResourceStrings.GetString(74008), "");
                            // A null or empty answer cancels, and the finally block still disposes
                            // the form.
                            if (string.IsNullOrEmpty(choice))
                                return Result.Cancelled;
                            // Example: picking options[0] gives index 0 and false, while picking
                            // options[1] gives 1 and true. An answer matching neither gives -1,
                            // which also yields true.
                            combineSleeves = Array.IndexOf(options, choice) != 0;
                        }
                    }

                    try
                    {
                        placer.CreateSleeves(doc, placements.ToArray(), manualSleeveParameters, CommandLogger,
                            TransactionName, combineSleeves, false);
                    }
                    catch (OperationCanceledException)
                    {
                        // Returning here skips the refresh below.
                        return Result.Cancelled;
                    }
                }
            }
            finally
            {
                form?.Dispose();
            }
            // The refresh runs whether or not the form returned OK, so closing the form any other
            // way still ends with Succeeded.
            ElementQueries.Refresh(AddinContext.ActiveUiDocument.Document);
            return Result.Succeeded;
        }
    }
}
