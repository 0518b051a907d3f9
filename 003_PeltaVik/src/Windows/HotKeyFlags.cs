/*
 * Modifier-key bits in a 16-bit value, with two ready-made combinations, 3 and 6.
 */
using System;

namespace PeltaVik.Windows {
	[Flags]
	public enum HotKeyFlags : ushort {
		Shift = 0x0001,
		Control = 0x0002,
		Alternate = 0x0004,

		ControlAndShift = Control | Shift,
		ControlAndAlternate = Control | Alternate,
	}
}
