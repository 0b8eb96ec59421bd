using System;

namespace alleBex.Core.Revit.UI
{
    /// <summary>The state of an edited item.</summary>
    public enum ChangeTrackerState
    {
        New,
        Original
    }

    /// <summary>An item's state, and the message that tells what is wrong with it.</summary>
    public class ChangeTracker
    {
        private readonly Func<string> message;

        /// <summary>A tracker whose item starts new, or original, and whose message <paramref name="message"/> gives.</summary>
        public ChangeTracker(bool isNew, Func<string> message)
        {
            Status = isNew ? ChangeTrackerState.New : ChangeTrackerState.Original;
            this.message = message;
        }

        public ChangeTrackerState Status { get; set; }

        /// <summary>What is wrong with the item; null when nothing is.</summary>
        public string Message => message();
    }

    /// <summary>An item that tracks its own state.</summary>
    public interface IStatusInfoProvider
    {
        ChangeTracker StatusInfo { get; }
    }

    /// <summary>An item with a status, by which the grids colour its row.</summary>
    public interface IStatusHolder
    {
        string Status { get; set; }
    }

    /// <summary>Marks a property that editing grids do not show.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class HideFromGridAttribute : Attribute
    {
    }
}
