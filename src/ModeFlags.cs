/*
 * Bit flags in which Basic and Standard share the value 1, and Full combines the Basic and
 * Extended bits.
 */
using System;

namespace alleBex
{
    [Flags]
    internal enum ModeFlags
    {
        Basic = 1,
        Standard = 1,
        Extended = 2,
        Full = 3,
    }
}
