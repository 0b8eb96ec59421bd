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
            { 3028, 90 },   // AxisCommandBase: the rotation step in degrees (with 3048, one degree)
            { 3032, 45 },   // AxisCommandBase: the step in alternate mode (Shift held)
            { 3048, 10 },   // AxisCommandBase: AngleTolerance (0.1 degree) times this is one degree
            { 3236, 1 },    // AngleSelectionCommand.IsEnabled: the command is enabled
            { 3244, 1 },    // AngleSelectionCommand: a cancelled box returns Result.Cancelled
            { 12384, 1 },   // FormLauncherCommand.IsAvailable: the settings dialog is offered
            { 12388, 1 },   // FormLauncherCommand.IsEnabled: its button is enabled
            { 12400, 1 },   // FormLauncherCommand: the dialog result that goes on is DialogResult.OK
            { 12404, 1 },   // FormLauncherCommand: any other result returns Result.Cancelled
            { 12412, 1 },   // FormLauncherCommand: saved global settings show the restart notice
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
