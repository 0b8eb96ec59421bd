using alleBex.Core.Revit.Framework;

namespace alleBex
{
    /// <summary>The application class that src/alleBex.addin names to the host.</summary>
    internal class alleBexApplication : ApplicationBase
    {
    }
}
