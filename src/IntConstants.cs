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
            { 35096, 1 },   // ModelLevelFamilySelection: a browser item's family is loaded from its library file
            { 35112, 1 },   // TryLoadFamilySymbol: an item of a SketchUp library is flagged
            { 35124, 5 },   // TryLoadFamilySymbol: the missing-type message, five parts (slots 0 to 4)
            { 35132, 1 },
            { 35136, 2 },
            { 35140, 3 },
            { 35144, 4 },
            { 35152, 1 },   // TryLoadFamilySymbol: a found type returns true
            { 87816, 1 },   // SheetGroupCommand: the package pick takes elements that have a package
            { 87824, 1 },   // SheetGroupCommand: the membership pick takes valid elements
            { 87832, 1 },   // SheetGroupCommand: a package left without elements keeps its sheet
            { 88048, 1 },   // AssemblyCommandBase: an assembly that another is linked to asks first
            { 88052, 1 },   // AssemblyCommandBase: picked elements bring the instances nested in them
        };

        internal static double GetDouble(int key) => Known.TryGetValue(key, out double value) ? value : 0;
        internal static float GetFloat(int key) => (float)GetDouble(key);
        internal static int Get(int key) => (int)GetDouble(key);
        internal static int GetInt(int key) => Get(key);
        internal static int GetInt32(int key) => Get(key);
        internal static int GetValue(int key) => Get(key);
        internal static int Value(int key) => Get(key);
    }
}
