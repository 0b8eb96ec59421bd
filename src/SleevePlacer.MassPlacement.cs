/*
 * Places sleeve families for groups of linked-wall instances inside the host document, either as a
 * bulk pass or one cluster at a time. CreateSleeves first clears sleeves already on the selected
 * linked walls, then builds a per-key count summary, and then runs the bulk placement inside a
 * transaction. PlaceSleeves works per rule name: it gathers nearby instances into clusters and
 * places one family per cluster. After each placement it fires the optional caller callbacks.
 * AlignToLocation nudges a fitting by a rotation about its own location when its transform origin
 * sits within a narrow distance band of a given point.
 */
using Talnelia.Util.Logging;
using alleBex.Core.Database;
using alleBex.Core.Revit.Sleeves;
using alleBex.Core.Revit.Sleeves.Forms;
using alleBex.Core.Revit.Sleeves.Models;
using alleBex.Core.Revit.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

using DB = Autodesk.Revit.DB;


namespace alleBex
{
    internal abstract partial class SleevePlacer : IAppLifecycle
    {
        public void CreateSleeves( Document doc, SleeveInstance[] linkedWallIds, ManualSleeveParameters manualParameters, Logger logger, string FilterCategory, bool stringNaming, bool isStandAlone )
        {

            // The configuration is loaded once and passed to both the deletion and the placement
            // steps, so both use the same rules.
            SleevesConfigurationData sleeveConfigurationData = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);
            IReadOnlyCollection<ElementId[]> linkedWallElements = PlaceSleevesCommands.GetLinkedWallElements(linkedWallIds);

            // Existing sleeves on the selected linked walls are deleted before the new placement,
            // so running the command again replaces them rather than adding duplicates.
            WorksharingUtilityExtension.DecreaseFamilyCounterForModelGroups(doc, FilterCategory, logger, () =>
            {
                HashSet<string> names = new HashSet<string>(PlaceSleevesCommands.GetLinkedWallNames(linkedWallIds));
                PlaceSleevesCommands.DeleteExistingSleevesOnLinkedWalls(doc, sleeveConfigurationData, names);
            });

            // Each array contributes its element 0 as the group key and its element 1 as the
            // member; for example {[A,1],[A,2],[B,3]} gives A with 2 and B with 1.
            var sleeveSummary = from item in linkedWallElements
                                group item[1] by item[0] into grp
                                select grp;


            StringBuilder sb = new StringBuilder(Messages.SleeveCountForSelectedLinkedWalls);
            // The query is deferred, so both Any and the foreach below evaluate the grouping.
            if (sleeveSummary.Any())
            {
                foreach (var sleeve in sleeveSummary)
                {
                    // Adds one formatted line per key with that key's member count.
                    string sleeveResult = string.Format(Messages.SleeveName_With_Number, sleeve.Key, sleeve.Count());
                    sb.Append(sleeveResult);

                }
            }
            else
            {
                sb.Append(Messages.NoSleevesForSelectedLinkedWalls);
            }

            string Summary = sb.ToString();

            // In standalone mode the modal count message appears first, and placement starts only
            // after it is closed. Placement then runs in its own transaction with the default
            // failure handling. Otherwise it runs in a transaction named as the caller asks, with
            // no message.
            if (isStandAlone)
            {
                MessageBoxPresenter.ShowMessage(Summary, Messages.SleeveCountTitle);


                ElementQueries.RunInTransaction(doc, Messages.SleeveUpdate, () =>
                {
                    PlaceSleevesCommands.PlaceMassSleevesWithWalls(doc, sleeveConfigurationData, linkedWallElements, manualParameters, stringNaming);
                });

            }
            else
            {
                ElementQueries.RunInTransaction(doc, FilterCategory, () => PlaceSleevesCommands.PlaceMassSleevesWithWalls(doc, sleeveConfigurationData, linkedWallElements, manualParameters, stringNaming));
            }

        }

        private static void AlignToLocation(FamilyInstance takeoffFitting, XYZ locationPoint)
        {
            // The pivot comes from the location point when there is one, otherwise from the curve
            // midpoint, and it falls back to the origin of the coordinate system when neither
            // exists.
            Location takeoffLocation = takeoffFitting.Location;
            LocationPoint locationPointForTakeoffFitting = takeoffLocation as LocationPoint;
            XYZ midPointEndPoints;
            if (locationPointForTakeoffFitting is null)
            {
                var locationCurveTakeOffFitting = takeoffLocation as LocationCurve;
                if (locationCurveTakeOffFitting is null)
                {
                    midPointEndPoints = XYZ.Zero;
                }
                else
                {
                    var takeOffFittingCurve = locationCurveTakeOffFitting.Curve;
                    if (takeOffFittingCurve is null)
                    {
                        midPointEndPoints = XYZ.Zero;
                    }
                    else
                    {
                        // A parameter of 0.5 with normalized set to true gives the point halfway
                        // along the curve, whatever its length.
                        midPointEndPoints = takeOffFittingCurve.Evaluate(0.5, true);
                    }
                }
            }
            else
            {
                midPointEndPoints = locationPointForTakeoffFitting.Point;
            }

            Transform takeoffFittingTransform = takeoffFitting.GetTransform();
            double distance = takeoffFittingTransform.Origin.DistanceTo(locationPoint);

            // The rotation runs only when the distance lies strictly between the two bounds;
            // equal, larger or smaller distances leave the fitting as it is.
            if (distance < 0.00131233595800524934 && distance > 0.000751968503937)
            {
                XYZ originToLocalOriginDirection = (takeoffFittingTransform.Origin - midPointEndPoints).Normalize();
                // The axis runs from the pivot toward the transform origin, and the measured
                // distance itself is passed as the rotation angle.
                ElementTransformUtils.RotateElement(takeoffFitting.Document, takeoffFitting.Id, Line.CreateBound(midPointEndPoints, midPointEndPoints + originToLocalOriginDirection), distance);
            }
        }

        public void PlaceSleeves( Document doc, SleeveInstance[] linkedWallIds, ManualSleeveParameters manualParameters, System.Action updatePlacedSleeveCountLabelAction, Action<SleeveInstance> highlightSleeveFamilyForLinkedWall )
        {

            SleevesConfigurationData sleeveconfigData = ConfigurationHelper.LoadConfiguration<SleevesConfigurationData>(doc);

            // The chain groups the instances by linked element id and flattens them into pairs of
            // rule name and instance array.
            IEnumerable<KeyValuePair<string, SleeveInstance[]>> linkedWallElementCollection = CollectionUtils.GroupToDictionary(linkedWallIds, DelegateCache.Handlers.GetLinkedElementId)
                                                                                                   .Select(DelegateCache.Handlers.GroupByName)
                                                                                                   .Select(DelegateCache.Handlers.ExpandGroups)
                                                                                                   .SelectMany(DelegateCache.Handlers.SelectGroups)
                                                                                                   .SelectMany(DelegateCache.Handlers.SelectEntries);

            foreach (var (linkedWallName, wallElementIds) in linkedWallElementCollection)
            {
                // A placement rule is looked up by name only in automatic mode, and the first
                // definition whose RuleName matches is used; in manual mode it stays null.
                BoxOutPlacementDefinition boxoutDefinition = manualParameters == null ? sleeveconfigData.BoxOutSleevesPlacementDefinition.FirstOrDefault(definition => definition.RuleName == linkedWallName) : default;

                if (!CollectionUtils.IsNullOrEmpty(wallElementIds))
                {
                    // Without manual parameters or a matching rule, the group places nothing.
                    if (manualParameters != null || boxoutDefinition != null)
                    {
                        List<SleeveInstance> elementIds = wallElementIds.ToList();

                        // Each pass of this loop builds one cluster. The loop ends only once
                        // elementIds is emptied, and only RemoveProcessedElement can change it.
                        while (elementIds.Any())
                        {

                            List<SleeveInstance> sleevepositions = new List<SleeveInstance>();

                            // The loops run over array copies because RemoveProcessedElement gets
                            // the lists by ref and may change them during the loop.
                            SleeveInstance[] wallelementarrays = elementIds.ToArray();

                            for (int i = 0; i < wallelementarrays.Length; i++)
                            {
                                SleeveInstance element = wallelementarrays[i];

                                if (sleevepositions.Any())
                                {
                                    SleeveInstance[] sleevepositionelements = sleevepositions.ToArray();
                                    for (int j = 0; j < sleevepositionelements.Length; j++)
                                    {
                                        SleeveInstance id = sleevepositionelements[j];

                                        // In manual mode every later element goes to
                                        // RemoveProcessedElement on its first comparison, with no
                                        // distance test.
                                        if (manualParameters != null)
                                        {
                                            RemoveProcessedElement(ref elementIds, ref sleevepositions, ref element);
                                            break;
                                        }

                                        (Line rvtlinkedMepElementFamily, double elementSize, double ductLocationPriority) storedSleeve = GetRevitLinkedMepElementFamilyProperty(id);
                                        (Line rvtlinkedMepElementFamily, double elementSize, double ductLocationPriority) current = GetRevitLinkedMepElementFamilyProperty(element);

                                        // Calculate Distance
                                        double distance = current.rvtlinkedMepElementFamily.Project(storedSleeve.rvtlinkedMepElementFamily.GetEndPoint(0)).Distance;

                                        // boxoutDefinition cannot be null here, since the manual
                                        // branch has already broken out and the check above
                                        // requires a rule otherwise.
                                        if (boxoutDefinition.PlacementType == SleevePlacementType.Intersect)
                                        {
                                            // For Intersect, the gap is measured edge to edge: a
                                            // centre distance of 2.0 with sizes 1.0 and 0.6 gives
                                            // 2.0 - 0.5 - 0.3 = 1.2.
                                            distance -= storedSleeve.elementSize / 2;
                                            distance -= current.elementSize / 2;

                                            if (boxoutDefinition.UseCollinearTolerance)
                                            {
                                                distance -= storedSleeve.ductLocationPriority;
                                                distance -= current.ductLocationPriority;
                                            }
                                        }

                                        // The element joins the cluster when its adjusted distance
                                        // to any stored member is within the tolerance plus
                                        // minScaleDivide6; with a tolerance of 1.0, the 1.2 above
                                        // joins only if minScaleDivide6 is at least 0.2.
                                        if (distance <= (boxoutDefinition.CollinearTolerance + PlaceSleevesCommands.minScaleDivide6))
                                        {
                                            RemoveProcessedElement(ref elementIds, ref sleevepositions, ref element);
                                            break;
                                        }
                                    }
                                }
                                else
                                {
                                    // The first element of each pass always starts the cluster.
                                    RemoveProcessedElement(ref elementIds, ref sleevepositions, ref element);
                                }
                            }

                            // One family is placed per cluster. The count label is then updated
                            // once, and the highlight callback runs for each member of the
                            // cluster.
                            if (sleevepositions.Count > 0 || manualParameters != null)
                            {
                                PlaceSleeveFamilyForElement(doc, sleeveconfigData, sleevepositions.ToArray(), boxoutDefinition, manualParameters);

                                if (updatePlacedSleeveCountLabelAction != null)
                                {
                                    updatePlacedSleeveCountLabelAction();
                                }

                                foreach (var family in sleevepositions)
                                {
                                    if (highlightSleeveFamilyForLinkedWall != null)
                                    {
                                        highlightSleeveFamilyForLinkedWall(family);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

    }
}
