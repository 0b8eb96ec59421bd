namespace alleBex.Core.Revit.Framework
{
    /// <summary>The availability of commands that need no document: always available.</summary>
    internal class CommandAvailability : DefaultAvailability
    {
    }
}
