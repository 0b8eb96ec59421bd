/*
 * Builds a fresh slot array holding only the given value, ignoring existing slots and options,
 * through one shared instance.
 */
using System.Collections.Generic;

namespace alleBex
{
	internal class ArraySlotBuilder : SlotBuilderBase
	{
		private ArraySlotBuilder()
		{
		}

		public override IEnumerable<ValueConverter> BuildSlots(ValueConverter value, IEnumerable<ValueConverter> existing, BuildOptions options)
		{
			// Both the array length and the value's index come from IntConstants lookups; any
			// other positions stay null.
			ValueConverter[] slots = new ValueConverter[IntConstants.Get(84636)];
			slots[IntConstants.Get(84640)] = value;
			return slots;
		}

		public static readonly ArraySlotBuilder Instance = new ArraySlotBuilder();
	}
}
