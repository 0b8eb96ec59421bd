/*
 * Runs an interactive alignment command in rounds, where each round picks elements through
 * selection prompts and then moves them inside one transaction. A round reads flags from the
 * preferences and asks for a main element and a set of related elements until
 * NestedItemContainer.TryCollect accepts them. Depending on the flags, it may also ask for a
 * straight edge or a reference plane as the elevation target. In the transaction the main item is
 * aligned first, the related items follow it and are rebuilt, and then horizontal spacing runs.
 * Cancelling a prompt or hitting a handled error ends the loop; otherwise the preferences are
 * reloaded unless ContinuouslyAlign is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using alleBex.Core.Revit.RunAlignment;

namespace alleBex
{
   /// <summary>
   /// Derived commands supply the element filter through CreateFilter and may override where the
   /// preferences and the spacing configuration come from.
   /// </summary>
   internal abstract class RunAlignmentCommandBase : ExternalCommandBase
    {
      /// <summary>
      /// Static, so one value is shared by every instance of every derived command.
      /// </summary>
      static bool alignContinueouslyAlignment = false;
      internal static bool ContinuouslyAlign
      {
         set { alignContinueouslyAlignment = value; }
         get { return alignContinueouslyAlignment; }
      }

      /// <summary>
      /// Called again for each PickObject and PickObjects prompt, so each prompt gets its own
      /// filter instance.
      /// </summary>
      protected abstract ElementPredicateFilter CreateFilter();

      protected override bool IsAlignmentEnabled
      {
         get { return IntConstants.GetInt(2152) != 0; }
      }

      protected override Result FailureResult
      {
         get { return (Result)IntConstants.GetInt(2156); }
      }


      /// <summary>
      /// A null return stops Execute before any prompt, because the round loop only runs while
      /// preferences exist; a null on a later reload also ends the loop.
      /// </summary>
      protected virtual AlignmentAndSpacingPreferences LoadPreferences()
      {
         return AlignmentAndSpacingPreferences.Load();
      }

      /// <summary>
      /// Passed unchanged to RunAlignment, so derived commands that do not override this pass null.
      /// </summary>
      protected virtual RunAlignmentConfigurationDataBase GetConfiguration()
      {
         return null;
      }
      
      protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
      {
         UIDocument uidoc = commandData.Application.ActiveUIDocument;
         Document doc = uidoc.Document;
         View activeView = uidoc.ActiveView;

         RunAlignmentConfigurationDataBase configuration = GetConfiguration();

         AlignmentAndSpacingPreferences routineData = LoadPreferences();

         // Each pass is one round: pick, then align. The loop ends on null preferences, on
         // cancellation, or through a break in an error handler.
         while (routineData != null)
         {
            bool includeInsulation = routineData.IncludeInsulation;
            bool runElevationAlignment = routineData.RunElevationAlignment;
            bool runHorizontalSpacing = routineData.RunHorizontalSpacing;

            Element pickedElement = null;
            NestedItemContainer.Item alignedItem = null;
            List<NestedItemContainer.Item> relatedItems = null;
            Line targetLine = null;
            try
            {
               // The suffix is added to every prompt only when ContinuouslyAlign is set.
               string promptCat = ContinuouslyAlign ? ResourceStrings.GetString(9727) : "";

               bool picking = true;
               while (picking)
               {
                  // Because && binds tighter than ||, the single-element prompt appears when
                  // spacing runs, or when elevation alignment runs with basis 0. Otherwise
                  // pickedElement stays null here.
                  if (runHorizontalSpacing || runElevationAlignment && (int)routineData.AlignmentBasis == 0)
                  {
                     string prompt = ResourceStrings.GetString(9764);
                     // The extra prompt part is added in every case except elevation alignment
                     // with basis 0, for example when only horizontal spacing runs.
                     if (!runElevationAlignment || (int)routineData.AlignmentBasis != 0)
                        prompt = string.Concat(prompt, ResourceStrings.GetString(9807));
                     prompt = string.Concat(prompt, ResourceStrings.GetString(2969));

                     pickedElement = doc.GetElement(uidoc.Selection.PickObject((ObjectType)IntConstants.GetInt(2164), CreateFilter(), string.Concat(prompt, promptCat)).ElementId);
                  }

                  IEnumerable<Element> pickedElements;
                  do
                  {
                     IList<Reference> Ps = uidoc.Selection.PickObjects((ObjectType)IntConstants.GetInt(2168),
                                                  CreateFilter(),
                                                  string.Concat(ResourceStrings.GetString(9832), promptCat));
                     // Select is lazy, so each Any or First call below runs GetElement again over
                     // the picked references.
                     pickedElements = Ps.Select(reference => doc.GetElement(reference.ElementId));
                     if (!pickedElements.Any())
                     {
                        MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(9917), ResourceStrings.GetString(1889));
                     }
                  } while (!pickedElements.Any());

                  // When the single prompt was skipped, the first element of the multi-selection
                  // becomes the main element.
                  pickedElement = pickedElement ?? pickedElements.First();

                  if (NestedItemContainer.TryCollect(pickedElement, pickedElements, includeInsulation, out alignedItem, out relatedItems))
                  {
                     picking = false;
                  }
                  else
                  {
                     MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(10028), ResourceStrings.GetString(1889));
                     // Cleared so that a retry without the single prompt takes the main element
                     // from the new multi-selection rather than from the rejected one.
                     pickedElement = null;
                  }
               }

               picking = true;
               // Reset to true so this loop can run; it repeats until the picked edge gives a
               // straight line whose slope passes the check below.
               while (picking && runElevationAlignment && (int)routineData.AlignmentBasis == IntConstants.GetInt(2200))
               {
                  Reference edgeReference = uidoc.Selection.PickObject((ObjectType)IntConstants.GetInt(2180), string.Concat(ResourceStrings.GetString(10204), promptCat));
                  Element edgeElement = doc.GetElement(edgeReference);
                  // When a record is returned, it maps the edge's origin and direction into the
                  // coordinates used for the target line; when it is null, the edge is used as it
                  // is.
                  ProviderSlotRecord linkRecord = ElementQueries.GetTransformRecord(edgeElement, activeView, IntConstants.GetInt(2184) != 0);
                  Edge edge = (Edge)edgeElement.GetGeometryObjectFromReference(edgeReference);

                  targetLine = null;
                  // Curved edges give null here and are then rejected by the slope check.
                  Line edgeLine = edge.AsCurve() as Line;
                  if (edgeLine != null)
                  {
                     targetLine = linkRecord != null
                        ? Line.CreateUnbound(linkRecord.OfPoint(edgeLine.Origin), linkRecord.OfVector(edgeLine.Direction))
                        : edgeLine;
                  }

                  // The edge is rejected when the absolute Z component of its direction exceeds a
                  // configured limit.
                  if (targetLine == null || Math.Abs(targetLine.Direction.Z) > IntConstants.GetDouble(2188))
                  {
                     MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(10257), ResourceStrings.GetString(1889));
                  }
                  else
                  {
                     picking = false;
                  }
               }

               if (runElevationAlignment && (int)routineData.AlignmentBasis == IntConstants.GetInt(2204))
               {
                  // The user is asked for a plane only when the stored id equals the invalid id's
                  // integer value; any other stored id is used directly.
                  if (routineData.SelectedReferencePlaneElementId == ElementId.InvalidElementId.IntegerValue)
                  {
                     Reference planeReference = uidoc.Selection.PickObject((ObjectType)IntConstants.GetInt(2208),
                                                  new ElementPredicateFilter(new Predicate<Element>[] { element => element.GetType() == typeof(ReferencePlane) }),
                                                  string.Concat(ResourceStrings.GetString(10445), promptCat));
                     // The picked id is kept in the preferences. While ContinuouslyAlign is set, they
                     // are not reloaded, so later rounds reuse this plane.
                     routineData.SelectedReferencePlaneElementId = planeReference.ElementId.IntegerValue;
                  }
               }
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
               // probably pressed "Esc" to break out
               break;
            }

            // Disposing a started Revit transaction that was not committed rolls it back, so every
            // break below discards all changes from this round.
            using (Transaction tx = new Transaction(doc, TransactionName))
            {
               try
               {
                  tx.Start();

                  if (runElevationAlignment)
                  {
                     if (targetLine != null)
                     {
                        // A target line exists only when the edge loop ran, so it takes precedence
                        // over the other basis checks.
                        alignedItem = NestedItemContainer.AlignToLine(alignedItem, targetLine, doc, (int)routineData.ElevationAlignmentType == IntConstants.GetInt(2220), includeInsulation);
                     }
                     else if ((int)routineData.AlignmentBasis == IntConstants.GetInt(2224))
                     {
                        alignedItem = NestedItemContainer.ApplyOffset(alignedItem, routineData.OffsetValue, doc, (int)routineData.ElevationAlignmentType == IntConstants.GetInt(2228), includeInsulation);
                     }
                     else if ((int)routineData.AlignmentBasis == IntConstants.GetInt(2232))
                     {
                        ReferencePlane referencePlane = (ReferencePlane)doc.GetElement(new ElementId(routineData.SelectedReferencePlaneElementId));
                        XYZ point = alignedItem.Point;
                        // Only the XY position of the item is kept before the point is projected
                        // onto the plane.
                        point = new XYZ(point.X, point.Y, IntConstants.GetDouble(2236));

                        Level level = ElementQueries.GetLevel(doc.GetElement(alignedItem.Id));
                        // Used when the element has no level, so the offset becomes the raw plane
                        // elevation relative to this constant.
                        double levelElevation = IntConstants.GetDouble(2244);
                        if (level != null)
                        {
                           levelElevation = level.Elevation;
                        }

                        // For example, if the plane is at 12.0 at this XY and the level is at
                        // 10.0, the offset is 2.0.
                        double offset = ElementQueries.GetElevationOnPlane(referencePlane.GetPlane(), point) - levelElevation;
                        alignedItem = NestedItemContainer.ApplyOffset(alignedItem, offset, doc, (int)routineData.ElevationAlignmentType == IntConstants.GetInt(2252), includeInsulation);
                     }

                     // Related items follow the main item's new position, using the chosen
                     // elevation alignment type.
                     NestedItemContainer.AlignRelated(alignedItem, relatedItems, routineData.ElevationAlignmentType, doc, includeInsulation);

                     List<NestedItemContainer.Item> results = new List<NestedItemContainer.Item>();
                     // Items are rebuilt from the document after the moves, so the spacing step
                     // sees updated geometry instead of the data captured before alignment.
                     relatedItems.ForEach(item => results.Add(NestedItemContainer.CreateItem(doc.GetElement(item.Id), includeInsulation)));
                     relatedItems = results;
                  }

                  if (runHorizontalSpacing)
                  {
                     try
                     {
                        // Works on the main item and related items as updated by the elevation
                        // step, when that step ran.
                        NestedItemContainer.RunAlignment(alignedItem, relatedItems, doc, configuration, includeInsulation);
                     }
                     catch (KeyNotFoundException)
                     {
                        // Ends the whole command. Because Commit is skipped, this round's
                        // elevation changes are rolled back as well.
                        MessageBoxPresenter.ShowError(ResourceStrings.GetString(10496), ResourceStrings.GetString(2972));
                        break;
                     }
                  }

                  tx.Commit();
               }
               catch (Autodesk.Revit.Exceptions.InvalidOperationException ex)
               {
                  // Revit invalid-operation errors are shown, and the command stops with the round
                  // rolled back.
                  MessageBoxPresenter.ShowError(ex.Message, ResourceStrings.GetString(2972));
                  break;
               }
            }

            // When ContinuouslyAlign is set, the same preferences object is reused, including values
            // written during earlier rounds.
            if (!ContinuouslyAlign)
            {
               routineData = LoadPreferences();
            }
         }

         // The same result is returned however the loop ended, including after cancellation or an
         // error.
         return (Result)IntConstants.GetInt(2256);
      }
   }
}
