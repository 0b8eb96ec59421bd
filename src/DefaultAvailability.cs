namespace alleBex
{
    /// <summary>
    /// The availability of commands that name no other: the host's own rule, available while a document is open.
    /// </summary>
    internal partial class DefaultAvailability : FlagAvailability
    {
    }
}
