namespace alleBex.Core.Revit.AssignLevel
{
    /// <summary>How an element's level is reassigned.</summary>
    internal enum AssignLevelSelectionOptions
    {
        /// <summary>The element takes the highest level at or below its height, and the offset from it.</summary>
        OffsetFromLevel
    }
}
