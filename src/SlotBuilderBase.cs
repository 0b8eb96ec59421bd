using System.Collections.Generic;

namespace alleBex
{
    /// <summary>Builds the slots that hold a value, given the slots that exist already.</summary>
    internal abstract class SlotBuilderBase
    {
        public abstract IEnumerable<ValueConverter> BuildSlots(ValueConverter value, IEnumerable<ValueConverter> existing, BuildOptions options);
    }

    /// <summary>A value that the slot builders and the match expressions take.</summary>
    internal class ValueConverter
    {
    }

    /// <summary>The options that a slot is built, or an expression matched, with.</summary>
    internal class BuildOptions
    {
    }
}
