using System.Collections.Generic;

namespace alleBex
{
    /// <summary>
    /// The add-in's hidden numbers. Their data is not in the repository: a number is 0 unless a job on its
    /// path needs another value, worked out from its call site and kept in <see cref="Known"/>.
    /// </summary>
    internal static class IntConstants
    {
        /// <summary>The numbers that a job needs, one a line: key, value, and the call site it is worked out from.</summary>
        private static readonly Dictionary<int, double> Known = new Dictionary<int, double>
        {
            { 864, 1 },     // ConfigurationHelper.LoadConfiguration: the configuration file is read from its path
            { 2164, 1 },    // RunAlignmentCommandBase: the reference pick takes elements (ObjectType.Element)
            { 2168, 1 },    // RunAlignmentCommandBase: the runs' pick takes elements
            { 2180, 3 },    // RunAlignmentCommandBase: the edge pick takes edges (ObjectType.Edge)
            { 2200, 1 },    // RunAlignmentCommandBase: AlignmentBasis.Edge picks an edge
            { 2204, 3 },    // RunAlignmentCommandBase: AlignmentBasis.Plane picks a reference plane
            { 2208, 1 },    // RunAlignmentCommandBase: the plane pick takes elements
            { 2220, 1 },    // RunAlignmentCommandBase: AlignmentType.Bottom aligns bottoms to an edge
            { 2224, 2 },    // RunAlignmentCommandBase: AlignmentBasis.Offset applies the offset
            { 2228, 1 },    // RunAlignmentCommandBase: AlignmentType.Bottom aligns bottoms at the offset
            { 2232, 3 },    // RunAlignmentCommandBase: AlignmentBasis.Plane aligns to the plane
            { 2252, 1 },    // RunAlignmentCommandBase: AlignmentType.Bottom aligns bottoms to the plane
            { 3028, 90 },   // AxisCommandBase: the rotation step in degrees (with 3048, one degree)
            { 3032, 45 },   // AxisCommandBase: the step in alternate mode (Shift held)
            { 3048, 10 },   // AxisCommandBase: AngleTolerance (0.1 degree) times this is one degree
            { 3236, 1 },    // AngleSelectionCommand.IsEnabled: the command is enabled
            { 3244, 1 },    // AngleSelectionCommand: a cancelled box returns Result.Cancelled
            { 3708, -1 },   // NoticeCommandBase: a Result.Failed resolve shows the notice
            { 5632, 1 },    // SheetGroupCommand: the package pick's one predicate (slot 0)
            { 5648, 1 },    // SheetGroupCommand: a cancelled package pick returns Result.Cancelled
            { 5652, 1 },    // SheetGroupCommand: elements of more than one package are refused
            { 5660, 1 },    // SheetGroupCommand: the package is found with its sheet
            { 5672, 1 },    // SheetGroupCommand: the membership pick's one predicate (slot 0)
            { 5684, 1 },    // SheetGroupCommand: the membership pick may end empty
            { 5688, 1 },    // SheetGroupCommand: a cancelled membership pick returns Result.Cancelled
            { 5704, 1 },    // SheetGroupCommand: the names are walked one by one
            { 6172, 1 },    // AssemblyCommandBase: the assembly pick's one predicate (slot 0)
            { 6240, 1 },    // SpoolCommandBase: the spool form opens centred on its owner
            { 6248, 3 },    // TagPlacementBase: the ignore list is read from the element or its type
            { 6252, 1 },    // TagPlacementBase: the ignore list has one separator
            { 6260, 44 },   // TagPlacementBase: the separator is a comma
            { 6268, 3 },    // TagPlacementBase: the number-tag flag is read from the element or its type
            { 6276, 3 },    // TagPlacementBase: the dimension flag is read from the element or its type
            { 8040, 1 },    // SheetSpoolPanel: a close with OK is not asked about
            { 8044, 1 },    // SheetSpoolPanel: a close is asked about only with pending templates
            { 8048, 1 },    // SheetSpoolPanel: a declined close is cancelled
            { 8052, 1 },    // SheetSpoolPanel: a close with OK makes the sheets
            { 8056, 1 },    // SheetSpoolPanel: the sheets made are opened
            { 8072, 1 },    // SheetSpoolPanel: a generation that ran to its end is reported
            { 8076, 1 },    // SheetSpoolPanel: one error is ignored
            { 8096, 1 },    // SheetSpoolPanel: the warning of rows with a warning shows its icon
            { 8100, 1 },    // SheetSpoolPanel: that warning is a warning (WarningDialog.DialogKind.Warning)
            { 8104, 1 },    // SheetSpoolPanel: the spools' template picker offers the currently assigned
            { 8108, 1 },    // SheetSpoolPanel: the spools' template picker offers cropping
            { 8140, 1 },    // SheetSpoolPanel: the second spool picker offers cropping
            { 8156, 1 },    // SheetSpoolPanel: the packages' template picker offers the currently assigned
            { 8160, 1 },    // SheetSpoolPanel: the packages' template picker offers cropping
            { 8192, 1 },    // SheetSpoolPanel: the second package picker offers cropping
            { 8200, 1 },    // SheetSpoolPanel.CreatePackage: a blocked action is told
            { 8204, 5 },    // SheetSpoolPanel.CreatePackage: the rejection message has five parts
            { 8212, 1 },    // SheetSpoolPanel.CreatePackage: its part 1
            { 8216, 2 },    // SheetSpoolPanel.CreatePackage: its part 2
            { 8220, 3 },    // SheetSpoolPanel.CreatePackage: its part 3
            { 8224, 4 },    // SheetSpoolPanel.CreatePackage: its part 4
            { 8228, 1 },    // SheetSpoolPanel.CreatePackage: one sheet is opened
            { 8236, 1 },    // SheetSpoolPanel.AssignPackages: a blocked action is told
            { 8240, 1 },    // SheetSpoolPanel.ExportSpools: one column comes first
            { 8248, 1 },    // SheetSpoolPanel.ExportPackages: one column comes first
            { 8256, 1 },    // SheetSpoolPanel.PreviewPackages: a blocked action is told
            { 8260, 1 },    // SheetSpoolPanel.PreviewPackages: the rule dialog opens centred
            { 8264, 1 },    // SheetSpoolPanel.PreviewPackages: the rule dialog's OK runs the rule
            { 8268, 1 },    // SheetSpoolPanel.PreviewSpools: a blocked action is told
            { 8272, 1 },    // SheetSpoolPanel.PreviewSpools: the rule dialog opens centred
            { 8276, 1 },    // SheetSpoolPanel.PreviewSpools: the rule dialog's OK runs the rule
            { 9308, 1 },    // SpoolSheetBase: a spool's parameters include its members'
            { 9312, 3 },    // SpoolSheetBase: the status is read from the assembly or its type
            { 9320, 3 },    // SpoolSheetBase: a filter parameter is read from the assembly or its type
            { 9324, 1 },    // SpoolSheetBase: a matching parameter is included
            { 9352, 1 },    // FindReplaceRule.IsEnabled: the rename rule is enabled
            { 10456, 1 },   // ElementGridForm: the origin point lookup's second key (OriginPoint.ProjectBasePoint)
            { 10460, 2 },   // ElementGridForm: the origin point lookup's third key (OriginPoint.SurveyPoint)
            { 10540, 1 },   // ElementGridForm: with no point to generate, OK closes the grid
            { 10544, 1 },   // ElementGridForm: the progress run's result that commits the generated points (DialogResult.OK)
            { 10548, 1 },   // ElementGridForm: after generating, OK closes the grid
            { 12384, 1 },   // FormLauncherCommand.IsAvailable: the settings dialog is offered
            { 12388, 1 },   // FormLauncherCommand.IsEnabled: its button is enabled
            { 12400, 1 },   // FormLauncherCommand: the dialog result that goes on is DialogResult.OK
            { 12404, 1 },   // FormLauncherCommand: any other result returns Result.Cancelled
            { 12412, 1 },   // FormLauncherCommand: saved global settings show the restart notice
            { 14792, 1 },   // SelectionFilterStrings: the operands, a text each (14788 is the first, 0)
            { 14796, 2 },
            { 14800, 3 },
            { 14804, 4 },
            { 14808, 1 },   // SelectionFilterStrings: the operators, a text each (0 is none)
            { 14812, 2 },
            { 14816, 3 },
            { 14820, 4 },
            { 14824, 5 },
            { 14828, 6 },
            { 14832, 7 },
            { 14836, 8 },
            { 14840, 9 },
            { 14844, 10 },
            { 14848, 11 },
            { 14852, 12 },
            { 14856, 13 },
            { 14860, 14 },
            { 14872, 1 },   // ImportFilters: the open dialog's result that goes on is DialogResult.OK
            { 14876, 1 },   // ImportFilters: the JSON is read from the chosen file
            { 14888, 1 },   // ExportFilters: the save dialog's result that saves is DialogResult.OK
            { 14892, 1 },   // ExportFilters: a saved export returns true
            { 14900, 2 },   // SelectionFilterApplication: the container categories, two (slots 0 and 1)
            { 14912, 1 },
            { 15068, 10 },  // SelectionFilterForm: the select button keeps to the bottom right
            { 15072, 1 },   // SelectionFilterForm: the select button closes the dialog with OK
            { 15084, 300 }, // SelectionFilterForm: the select button's place and size
            { 15088, 315 },
            { 15100, 110 },
            { 15104, 30 },
            { 15112, 15 },  // SelectionFilterForm: the grid keeps to all four sides
            { 15116, 10 },  // SelectionFilterForm: the grid's place and size
            { 15120, 10 },
            { 15124, 400 },
            { 15128, 295 },
            { 15196, 6 },   // SelectionFilterForm: the font's size that the layout was made at
            { 15200, 13 },
            { 15204, 1 },   // SelectionFilterForm: the layout scales with the font
            { 15208, 420 }, // SelectionFilterForm: the dialog's size
            { 15212, 355 },
            { 15220, 2 },   // SelectionFilterForm: a double click on a row picks its filter
            { 18316, 1 },   // ConnectorPairCommand: the first pick's one predicate (slot 0)
            { 18844, 1 },   // AutoConnectCommand.IsEnabled: the command is enabled
            { 18848, 1 },   // AutoConnectCommand: the fixture pick's one predicate (slot 0)
            { 18856, 1 },   // AutoConnectCommand: Yes is the missing-connector question's default
            { 24012, 1 },   // ConnectorHelpers.SortBranches: the trim starts at the last branch (Count less one)
            { 24024, 0.5 }, // ConnectorHelpers.TrimBranch: the parallel tolerance in degrees (IsParallelOrAntiParallel's own default)
            { 24032, 1 },   // ConnectorHelpers.TrimBranch: the trim steps down one branch at a time
            { 25100, 1 },   // ElementExtensions.GetEndConnectors: a run with more than one connector has a second end
            { 25104, 1 },   // ElementExtensions.GetEndConnectors: the second end is the next connector by id
            { 25760, 1 },   // ExternalIntegrationConfigView: the second expansion option
            { 25764, 2 },   // ExternalIntegrationConfigView: the third expansion option
            { 26836, 1 },   // ExternalIntegrationConfigView: a new column comes after the last
            { 26840, 1 },   // ExternalIntegrationConfigView: a changed column marks the integrations changed
            { 28440, 1 },   // HangerFamiliesConfigurationForm: the profile's rod-centre box is checked
            { 35096, 1 },   // ModelLevelFamilySelection: a browser item's family is loaded from its library file
            { 35112, 1 },   // TryLoadFamilySymbol: an item of a SketchUp library is flagged
            { 35124, 5 },   // TryLoadFamilySymbol: the missing-type message, five parts (slots 0 to 4)
            { 35132, 1 },
            { 35136, 2 },
            { 35140, 3 },
            { 35144, 4 },
            { 35152, 1 },   // TryLoadFamilySymbol: a found type returns true
            { 37740, -1001352 },  // ElementLevelOffset: a level parameter is FAMILY_LEVEL_PARAM (the API stand-in's number)
            { 37744, -1001360 },  // ElementLevelOffset: its offset is INSTANCE_ELEVATION_PARAM (the API stand-in's number)
            { 86872, 1 },   // ConfigurationHelper.ShowConfigurationDialog: one close reason is checked
            { 86880, 3 },   // ConfigurationHelper.ShowConfigurationDialog: the close checked is the user's (CloseReason.UserClosing)
            { 86884, 1 },   // ConfigurationHelper.ShowConfigurationDialog: a close with OK is validated (DialogResult.OK)
            { 87816, 1 },   // SheetGroupCommand: the package pick takes elements that have a package
            { 87824, 1 },   // SheetGroupCommand: the membership pick takes valid elements
            { 87832, 1 },   // SheetGroupCommand: a package left without elements keeps its sheet
            { 88048, 1 },   // AssemblyCommandBase: an assembly that another is linked to asks first
            { 88052, 1 },   // AssemblyCommandBase: picked elements bring the instances nested in them
            { 88064, 1 },   // TagPlacementBase: the ignore list keeps its non-blank entries
            { 89328, 1 },   // AutoConnectCommand: a reference at a free connector is taken
            { 89336, 2 },   // AutoConnectCommand: a connector is picked as a point on its element (ObjectType.PointOnElement)
            { 89340, 1 },   // AutoConnectCommand: sensors and panels are picked as elements (ObjectType.Element)
            { 89348, 100 }, // AutoConnectCommand: a fixture's connectors below this id count
            { 91584, 1 },   // HangerFamiliesConfigurationForm: a renamed profile is selected without validating the old name
        };

        internal static double GetDouble(int key) => Known.TryGetValue(key, out double value) ? value : 0;
        internal static float GetFloat(int key) => (float)GetDouble(key);
        internal static int Get(int key) => (int)GetDouble(key);
        internal static int GetInt(int key) => Get(key);
        internal static int GetInt32(int key) => Get(key);
        internal static int GetValue(int key) => Get(key);
        internal static int Value(int key) => Get(key);
        internal static Autodesk.Revit.DB.BuiltInParameter GetBuiltInParameter(int key) => (Autodesk.Revit.DB.BuiltInParameter)Get(key);
    }
}
