using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Electrical;
using Autodesk.Revit.UI;

namespace alleBex
{
    /// <summary>
    /// Continues picked cable tray runs in parallel: the user picks the runs in sequence, then the point that they
    /// should reach, and each run gets a new piece of its type from its free end to that point's plane.
    /// </summary>
    [Transaction(TransactionMode.Manual)]
    [Regeneration(RegenerationOption.Manual)]
    internal class CableTrayRoutingCommand : ExternalCommandBase
    {
        protected override string ButtonText => "Route Cable Trays";

        protected override Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new CableTrayMultiRun(commandData, CommandName).Execute();
            return Result.Succeeded;
        }
    }

    /// <summary>The routing of cable tray runs: at least two, each continued by a new piece connected to its free end.</summary>
    internal sealed class CableTrayMultiRun : ConnectorHelpers
    {
        internal CableTrayMultiRun(ExternalCommandData commandData, string commandName) : base(commandData, commandName)
        {
        }

        protected override int MinimumElementCount => 2;

        protected override IEnumerable<BuiltInCategory> GetFittingCategories() => FittingCategories;

        protected override void RunRouting()
        {
        }

        /// <summary>Draws a piece of the part's type from its free end, <paramref name="secondOffset"/> on along it, and connects it to that end.</summary>
        protected override void ApplyRoute(ConnectedElement part, double firstOffset, double secondOffset)
        {
            CableTray piece = CableTray.Create(Document, part.element.GetTypeId(), part.endPoint, part.endPoint + part.direction * secondOffset, part.element.LevelId);
            if (!part.endConnector.IsConnected)
            {
                part.endConnector.ConnectTo(ElementQueries.GetConnectors(piece).First());
            }
        }

        internal override (double angle, bool verticalAlignment, bool isAlongX, bool isAlongY) ComputeRouteClearance(
            List<List<ConnectedElement>> RestOfBranches, Line Direction, double allDinstances, PlacementOptions offsetInfo, bool directionIsVertical) =>
            (DefaultAngle, directionIsVertical, false, false);
    }
}
