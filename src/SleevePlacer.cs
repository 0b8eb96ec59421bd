/*
 * Lets the user pick sleeve elements in Revit and drives manual sleeve placement. Execute checks
 * the document's sleeve configuration and asks for confirmation when linked models are unloaded.
 * It then runs two selections in order: GetSleeveElements, filtered by the placement definitions,
 * and SelectSleeves, which either gathers picks over repeated passes or takes sleeves from the
 * configuration. Both results feed a progress-driven configuration step that fills a placement
 * list, which CreateSleeves then consumes. Each method that needs the configuration loads it from
 * the document itself. FindFamilyInstances is a separate single-pass selection that returns family
 * instances.
 */
using Talnelia.Util.Logging;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.Sleeves;
using alleBex.Core.Revit.Sleeves.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace alleBex
{
    internal abstract partial class SleevePlacer : IAppLifecycle
    {
        /// <summary>
        /// Shows one selection prompt whose filter admits only elements passing
        /// IsSupportedSleeveFamilyInstance, and returns null when TryToSelect reports failure; the
        /// final cast expects every picked element to be a FamilyInstance.
        /// </summary>
        public FamilyInstance[] FindFamilyInstances(Document doc)
        {
            UIDocument uiDoc = new UIDocument(doc);

            //create sleeves selection filter
            Predicate<Element>[] predicates =
            [
                e =>
                {
                    return IsSupportedSleeveFamilyInstance(e);
                }
            ];
            ISelectionFilter selFilter = new ElementPredicateFilter(predicates);

            //attempt sleeves selection
            if (!ElementIteratorHelper.TryToSelect(selFilter, uiDoc, true, ResourceStrings.GetString(71260), out IEnumerable<Element> refs, null, false))
                return null;

            return refs.Cast<FamilyInstance>().ToArray();
        }

        /// <summary>
        /// Repeats the selection until TryToSelect succeeds or leaves refs null; a failed attempt
        /// with non-null refs shows a message and prompts again. The boolean only decides whether
        /// the placement-definition predicate is added.
        /// </summary>
        public Element[] GetSleeveElements(Document doc, bool isContinuousSelection)
        {
            UIDocument uiDoc = new UIDocument(doc);
            SleevesConfigurationData configData = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);
            IEnumerable<Element> refs;

            while (true)
            {
                //create sleeves selection filter
                Predicate<Element>[] predicates =
                [
                    e => HandleSelectedSleevePart(e)
                ];
                ElementPredicateFilter selFilter = new ElementPredicateFilter(predicates);

                if (!isContinuousSelection)
                {
                    // The predicate is built as a chain that starts from IsAnyElement, with each
                    // definition wrapping the function built so far; with definitions A and B the
                    // final call is EvaluatePlacementFilter(B, e => EvaluatePlacementFilter(A,
                    // IsAnyElement, e), e). Copying into previous on each iteration keeps every
                    // link pointing at the earlier function; referring to placementFilter directly
                    // would make the lambda call itself.
                    Func<Element, bool> placementFilter = e => IsAnyElement(e);
                    foreach (SleevePlacementDefinition definition in configData.SleevesPlacementDefinition)
                    {
                        Func<Element, bool> previous = placementFilter;
                        placementFilter = e => EvaluatePlacementFilter(definition, previous, e);
                    }
                    // Added as a second predicate on the same filter as HandleSelectedSleevePart.
                    _ = selFilter.AddPredicate(e => placementFilter(e));
                }

                //attempt sleeves selection
                if (ElementIteratorHelper.TryToSelect(selFilter, uiDoc, true, ResourceStrings.GetString(71361), out refs, null, false))
                    break;
                // A null refs is read as the user backing out, so the method returns null, which
                // Execute turns into Cancelled.
                if (refs == null)
                    return null;

                MessageBoxPresenter.ShowMessage("No sleeves selected", "All selected elements were ignored by alleBex.");
            }

            return refs.ToArray();
        }

        /// <summary>
        /// Static, unlike the other methods, so it loads the configuration itself. Only continuous
        /// mode involves the user; otherwise the sleeves come straight from
        /// GetSleevesFromDefinition.
        /// </summary>
        public static Element[] SelectSleeves(Document doc, bool isContinuousSelection, bool allowLinks)
        {
            SleevesConfigurationData configData = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);
            UIDocument uiDoc = new UIDocument(doc);
            List<Element> selectedElements = new List<Element>();

            if (isContinuousSelection)
            {
                while (true)
                {
                    try
                    {
                        //create sleeves selection filter
                        Predicate<Element>[] predicates =
                        [
                            e => MatchesSleeveType(e)
                        ];
                        ElementPredicateFilter selFilter = new ElementPredicateFilter(predicates);
                        // Each picked reference and point is also checked by AcceptPickedPoint,
                        // beside the element predicate.
                        selFilter.ReferenceFilter = (reference, point) => AcceptPickedPoint(reference, point);

                        //attempt sleeves selection
                        string prompt = string.Concat(
                            ResourceStrings.GetString(71583),
                            CanContinue(selectedElements) ? ResourceStrings.GetString(71605) : ResourceStrings.GetString(71598),
                            ResourceStrings.GetString(71634));
                        // The prompt is rebuilt on each pass, so its middle part switches as soon
                        // as CanContinue accepts the gathered list.
                        IList<Reference> references = uiDoc.Selection.PickObjects(ObjectType.Element, selFilter, prompt);

                        // Each reference is first resolved against links, with allowLinks passed
                        // through. It is then mapped to the element it stands for. Only elements
                        // that IsSelectable accepts under the configuration remain.
                        Element[] elements = references
                            .Select(reference => ResolveLink(doc, allowLinks, reference))
                            .Select(link => ResolveLinkedElement(link))
                            .Where(e => IsSelectable(configData, e))
                            .ToArray();

                        // The picks are gathered pass after pass until Esc; a pass with nothing
                        // left after resolution and filtering ends the picking once some are gathered.
                        if (elements.Any())
                        {
                            StoreElements(selectedElements, elements);
                            // Clearing the Revit selection after storing lets the next pass start
                            // from an empty selection.
                            ElementQueries.ClearSelection(uiDoc.Selection);
                            continue;
                        }
                        if (CanContinue(selectedElements))
                            return selectedElements.ToArray();

                        // Reached when a pass yields nothing and CanContinue rejects the gathered
                        // list; after the message the loop prompts again.
                        MessageBoxPresenter.ShowMessage(ResourceStrings.GetString(71733), "All selected elements were ignored by alleBex.");
                    }
                    catch (Autodesk.Revit.Exceptions.OperationCanceledException)
                    {
                        // On cancel, anything already gathered is kept. Otherwise null is
                        // returned, which the callers take as backing out.
                        if (selectedElements.Any())
                            return selectedElements.ToArray();

                        ElementQueries.ClearSelection(uiDoc.Selection);
                        return null;
                    }
                }
            }

            return GetSleevesFromDefinition(doc, configData).ToArray();
        }

        /// <summary>
        /// Returns Cancelled on an invalid configuration, on a declined link warning, or when
        /// either selection is backed out. It returns Succeeded once CreateSleeves returns.
        /// </summary>
        public Result Execute(
            Document doc,
            ManualSleeveParameters sleeveParameters,
            Logger iLogger,
            string dataFingerPrint,
            bool loadFamilySymbol)
        {
            // Retrieve the active UI document from the Revit document instance.
            UIDocument uiDoc = new UIDocument(doc);
            _ = uiDoc.Selection;

            // Retrieve the current sleeve configuration settings from the document.
            SleevesConfigurationData sleevesConfigData = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);

            // Without placement definitions, or if any placement or box-out definition fails its
            // check, placement stops and the message points the user to the configuration command.
            if (!sleevesConfigData.SleevesPlacementDefinition.Any()
                || sleevesConfigData.SleevesPlacementDefinition.Any(d => !IsPlacementValid(d))
                || sleevesConfigData.BoxOutSleevesPlacementDefinition.Any(d => !IsBoxOutValid(d)))
            {
                // The SleeveConfigurationCommand is created here only to read its CommandName for
                // the message text.
                string[] content =
                [
                    ResourceStrings.GetString(71965),
                    AddinContext.Separator,
                    ResourceStrings.GetString(72139),
                    new SleeveConfigurationCommand().CommandName,
                    ResourceStrings.GetString(2969)
                ];

                // Display a message box informing the user about the error.
                MessageBoxPresenter.ShowError(string.Concat(content), ResourceStrings.GetString(2972));

                // Abort the sleeve placement process.
                return Result.Cancelled;
            }

            // When some linked model of the document is not loaded, the user must confirm. Declining
            // cancels before any selection starts.
            if (ElementQueries.GetLinkedDocuments(uiDoc.Document).Any(link => link.Value == null))
                if (!MessageBoxPresenter.Confirm(ResourceStrings.GetString(72170), ResourceStrings.GetString(2386)))
                    return Result.Cancelled;

            // When IsActiveViewOnly holds, SelectSleeves gathers picks interactively; otherwise it
            // takes the sleeves from the configuration.
            bool isContinuousSelection = EditorEventBinder.IsActiveViewOnly(uiDoc);

            // Passing false means this first selection always gets the placement-definition
            // predicate.
            Element[] sleeves = GetSleeveElements(doc, false);
            if (sleeves == null)
                return Result.Cancelled;

            // allowLinks is true, so picks inside linked models are resolved through their links.
            Element[] selectedElements = SelectSleeves(doc, isContinuousSelection, true);
            if (selectedElements == null)
                return Result.Cancelled;

            try
            {
                List<SleevePlacementItem> placements = new List<SleevePlacementItem>();
                // The length of this array sets the progress total, so 12 sleeves give a total of
                // 12.
                Element[] sleevesToPlace = sleeves.ToArray();

                // ConfigureSleeve receives the progress object and appends items to placements,
                // which is read only after Run returns.
                _ = new ParameterBuilder()
                    .WithTitle(ResourceStrings.GetString(72340))
                    .WithTotal(sleevesToPlace.Length)
                    .Run(progress => ConfigureSleeve(progress, sleevesToPlace, selectedElements, sleevesConfigData, placements));

                // The gathered placements go over as an array, together with the caller's
                // parameters, logger, fingerprint and family-loading flag.
                CreateSleeves(doc, placements.ToArray(), sleeveParameters, iLogger, dataFingerPrint, loadFamilySymbol, false);
                return Result.Succeeded;
            }
            catch (OperationCanceledException)
            {
                // This catch names System.OperationCanceledException, a different type from the
                // Revit exception caught in SelectSleeves.
                return Result.Cancelled;
            }
        }
    }
}
