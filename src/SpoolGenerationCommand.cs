/*
 * A Revit external command that lets the user pick elements over and over, gives each pick a
 * package number and builds prefab packages from it. Afterwards it can give the resulting sheets a
 * title block and open them. Execute gets a number from a PreFabPackageProcessor and repeats
 * selection until SelectElements returns false. Each pass assigns numbers, runs the generator
 * steps, creates packages, completes the processor and fetches a fresh number. Static settable
 * delegates hold the default status, configuration and template-setting lookups.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Windows.Forms;
using alleBex.Core.Revit.Spooling;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Exception = System.Exception;
using Element = Autodesk.Revit.DB.Element;

namespace alleBex
{
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    class SpoolGenerationCommand : ExternalCommandBase
    {
        internal static string HelpLinkUrl { get; set; }

        #region public properties
        /// <summary>
        ///     The ButtonText property
        /// </summary>
        protected override string ButtonText
        {
            get { return ResourceStrings.GetString(20907); }
        }
        protected override string ToolTip { get { return ResourceStrings.GetString(20936); } }

        public override string HelpUrl
        {
            get
            {
                return HelpLinkUrl;
            }
        }

        internal static Func<string> GetDefaultStatus { get; set; } = () => "";

        /// <summary>
        /// Reads the configuration from the active document each time the delegate is called, not
        /// once when the class loads.
        /// </summary>
        internal static Func<IConditionColorSource> GetSpoolingConfigData { get;  set; } = () => AddinContext.ActiveDocument.LoadConfiguration<SpoolingConfigurationData>();

        /// <summary>
        /// True whenever the stored constant is nonzero.
        /// </summary>
        internal static Func<bool> GetAssignTemplateSetting { get; set; } = () => IntConstants.GetValue(87844) != 0;

        #endregion

        #region icon & name
        public override Stream IconResource
        {
            get
            {
                return ResourceLoader.GetEmbeddedResourceStream(System.Reflection.Assembly.GetExecutingAssembly(), ResourceStrings.GetString(21084));
            }
        }
        #endregion

        #region Execute overrides
        /// <summary>
        ///     The Execute(ExternalCommandData, ref message, elements) override
        /// </summary>
        /// <param name="revitCommandData"> the data of the running command
        /// </param>
        /// <param name="message"> the message returned to the host
        /// </param>
        /// <param name="elementSet"> the elements passed by the host
        /// </param>
        protected override Result Execute(ExternalCommandData revitCommandData, ref string message, ElementSet elementSet)
        {
            var uiDocument = revitCommandData.Application.ActiveUIDocument;
            var document = uiDocument.Document;

            var spoolManager = new PreFabPackageProcessor(
                document, 
                ConfigurationHelper.LoadConfiguration<SpoolGenerationData>(document), 
                GeneratorStepRunner.Steps
                );

           // A null or empty number cancels the command before any selection prompt is shown.
           var spoolNumber = spoolManager.GetNextNumber();

           if (string.IsNullOrEmpty(spoolNumber))
           {
               return Result.Cancelled;
            }
            #region originalCode

            // Accepts only non-null, valid, non-excluded elements that have no package number yet,
            // so elements already packaged cannot be picked again.
            Predicate<Element>[] seedElementFilter = {

                element =>
                           element != null
                           && ElementValidator.IsValid(element)
                           && !ElementQueries.IsExcluded(element.Id)
                           && string.IsNullOrEmpty(PreFabPackageProcessor.GetPackageNumber(element))
            };

            ElementPredicateFilter elementFilter = new ElementPredicateFilter(seedElementFilter);

            List<IPreFabPackage> sheets = new List<IPreFabPackage>();

            while (true)
            {
                // The prompt joins two resource texts around the current number; a false return
                // ends the loop and moves on to sheet handling.
                if (!ElementIteratorHelper.SelectElements(elementFilter, uiDocument, true, string.Concat(ResourceStrings.GetString(21131), spoolNumber, ResourceStrings.GetString(21252)), out IEnumerable<Element> elements, null, IntConstants.GetValue(5728) != 0))
                {
                    break;
                }

                // Assembly instances add their member elements, and every selected element that is
                // not excluded is added too, so an assembly can appear together with its members.
                IEnumerable<Element> elementsToAdd = elements.OfType<AssemblyInstance>().SelectMany(assembly => ElementQueries.GetMemberElements(assembly)).Concat(elements.Where(element => !ElementQueries.IsExcluded(element.Id)));
                
                // AssignNumbers returns the number that CreatePackages below uses for this pass.
                spoolNumber = GeneratorFactory.GetAssignments(spoolManager).AssignNumbers(elementsToAdd, spoolNumber);
                GeneratorStepRunner.Run();

                // Packages are built from the original selection, not from the expanded list that
                // was numbered.
                sheets.AddRange(spoolManager.CreatePackages(elements, spoolNumber));
                spoolManager.Complete();
                // The next number is fetched only after Complete, and a null or empty result here
                // is not checked before the next round.
                spoolNumber = spoolManager.GetNextNumber();

                // Refreshes ElementQueries for the document so the next selection round is judged
                // against the updated elements.
                ElementQueries.Refresh(uiDocument.Document);
            }

            // Sheet options are read from the assignments that the factory returns for this
            // processor.
            if (GeneratorFactory.GetAssignments(spoolManager).GenerateSheets)
            {
                sheets.ForEach(sheet =>
                {
                    sheet.TitleBlock = GeneratorFactory.GetAssignments(spoolManager).TitleBlock;
                    sheet.Refresh();
                });
                if (GeneratorFactory.GetAssignments(spoolManager).OpenSheets)
                {
                    // Only packages whose Sheet is a ViewSheet are passed on to be opened.
                    var currentSheets = sheets.Select(sheet => sheet.Sheet).OfType<ViewSheet>().ToArray();
                    bool cres = SheetWriter.OpenSheets(AddinContext.Application.ActiveUIDocument, currentSheets);
                }
            }
            // Succeeds even if no packages were created, as long as a first number was obtained.
            return Result.Succeeded;
            #endregion
        }
        #endregion
    }
}
