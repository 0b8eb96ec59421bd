/*
 * Rotates elements in plan-type views about an axis through each element's first curve point, with
 * the axis direction supplied by a subclass. Execute rejects other views, takes the current
 * selection or asks for a single pick, and derives a rotation angle from the application's angle
 * tolerance. It then rotates every resolvable element inside one transaction. The button text,
 * tooltip, icon and help page are all formatted from Direction. HelpLinkUrl is static, so every
 * subclass shares the same help base.
 */
namespace alleBex
{
    using Autodesk.Revit.DB;
    using Autodesk.Revit.Exceptions;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.UI.Selection;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Subclasses supply only Direction; everything else, including labels and the pivot axis, is
    /// derived from it.
    /// </summary>
    abstract class AxisCommandBase : ExternalCommandBase
    {
        /// <summary>
        /// Static backing field shared by all axis commands; it stays null until assigned.
        /// </summary>
        static string helpLinkUrl;

        protected enum Axis
        {
            X,
            Y,
            Z
        }

        protected abstract Axis Direction { get; }

        protected override string ButtonText
        {
            get
            {
                return string.Format(ResourceStrings.GetString(12829), Direction);
            }
        }

        protected override string ToolTip
        {
            get
            {
                return string.Format(ResourceStrings.GetString(12850), Direction, new AngleSelectionCommand().CommandName);
            }
        }

        public override Stream IconResource
        {
            get
            {
                return ResourceLoader.GetEmbeddedResourceStream(Assembly.GetExecutingAssembly(), string.Format(ResourceStrings.GetString(13022), Direction));
            }
        }

        internal static string HelpLinkUrl
        {
            get => helpLinkUrl;
            set => helpLinkUrl = value;
        }

        public override string HelpUrl
        {
            get
            {
                // Direction Y appends "y" to the base URL; an unset or empty base makes HelpUrl
                // null.
                if (!string.IsNullOrEmpty(HelpLinkUrl))
                    return HelpLinkUrl + Direction.ToString().ToLower();

                return null;
            }
        }

        #region Command Exeution

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            var uiDoc = commandData.Application.ActiveUIDocument;
            var doc = uiDoc.Document;
            var view = uiDoc.ActiveView;

            // Alternate mode chooses a different multiplier, which scales the rotation step
            // computed below.
            var factor = EditorEventBinder.IsAlternateMode(uiDoc) ? IntConstants.GetInt32(3032) : IntConstants.GetInt32(3028);

            // Unsupported views get a warning and cancel before any selection or transaction
            // happens.
            if (!IsPlanView(view.ViewType))
            {
                MessageBoxPresenter.ShowWarning(ResourceStrings.GetString(13063), ResourceStrings.GetString(1889));
                return Result.Cancelled;
            }


            var gridIds = uiDoc.Selection.GetElementIds().ToList();

            Reference pickedObject;

            // With nothing preselected, the user is asked for one pick; pressing Escape throws
            // OperationCanceledException, which cancels the command.
            if (!gridIds.Any())
                try
                {
                    pickedObject = uiDoc.Selection.PickObject(ObjectType.Element, ResourceStrings.GetString(13136));

                    gridIds.Add(pickedObject.ElementId);
                }
                catch (OperationCanceledException)
                {
                    return Result.Cancelled;
                }

            // The step is multiplier × angle tolerance × a constant, so it depends only on the
            // mode and the application, not on the elements.
            var angle = factor * ActiveDocumentProvider.GetApplication().AngleTolerance * IntConstants.GetDouble(3048);

            using (var tx = new Transaction(doc, CommandName))
            {
                var status = tx.Start();
                // Ids that no longer resolve give null; one error is shown for all of them and the
                // remaining elements are still rotated.
                var grids = gridIds.Select(doc.GetElement).ToArray();
                if (grids.Any(g => g == null))
                    MessageBoxPresenter.ShowError(ResourceStrings.GetString(13207), CommandName);

                // Holds string ids already reported as having no curve point, so a repeated id is
                // skipped rather than reported again.
                var existingRefPoints = new HashSet<string>();

                foreach (var g in grids.Where(g => g != null))
                {
                    var name = g.Id.ToString();

                    if (existingRefPoints.Contains(name))
                        continue;

                    // Elements with no first curve point are reported by id and left unrotated.
                    var refPoint = ElementQueries.GetCurveFirstPoint(g);

                    if (refPoint == null)
                    {
                        var added = existingRefPoints.Add(name);
                        MessageBoxPresenter.ShowMessage(name + ResourceStrings.GetString(13385), CommandName);
                        continue;
                    }

                    XYZ axisEnd;

                    // In a floor plan the axis runs one unit along a model axis; for example, Z
                    // from (x,y,z) to (x,y,z+1) is vertical.
                    if (view.ViewType == ViewType.FloorPlan)
                    {
                        axisEnd = new XYZ(
                            refPoint.X + (Direction == Axis.X ? 1 : 0),
                            refPoint.Y + (Direction == Axis.Y ? 1 : 0),
                            refPoint.Z + (Direction == Axis.Z ? 1 : 0));
                    }
                    else
                    {
                        // In other plan-type views the axis follows the view's right, up or
                        // viewing direction, so X and Y follow the screen rather than the model.
                        var offset = XYZ.Zero;

                        switch (Direction)
                        {
                            case Axis.X:
                                offset = view.RightDirection;
                                break;
                            case Axis.Y:
                                offset = view.UpDirection;
                                break;
                            case Axis.Z:
                                offset = view.ViewDirection;
                                break;
                        }

                        axisEnd = new XYZ(refPoint.X + offset.X, refPoint.Y + offset.Y, refPoint.Z + offset.Z);
                    }

                    // The axis passes through the reference point, so each element pivots about
                    // its own first curve point.
                    var axis = Line.CreateBound(refPoint, axisEnd);

                    var rotated = g.Location.Rotate(axis, angle);
                }

                // All rotations commit together, so one undo reverts the whole batch.
                status = tx.Commit();
            }

            return Result.Succeeded;
        }
        #endregion
    }
}
