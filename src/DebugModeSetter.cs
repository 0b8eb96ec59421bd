using log4net;
using log4net.Core;

namespace alleBex
{
    /// <summary>Turns the add-in's debug mode on or off.</summary>
    internal static class DebugModeSetter
    {
        /// <summary>In debug mode the add-in's log takes debug messages; otherwise information and above.</summary>
        internal static void SetDebugMode(bool debugMode) =>
            LogManager.GetRepository(typeof(DebugModeSetter).Assembly).Threshold = debugMode ? Level.Debug : Level.Info;
    }
}
