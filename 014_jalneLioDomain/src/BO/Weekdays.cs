/*
 * Day flags with one bit each; Monday | Friday gives 0x11.
 */
using System;

namespace jalneLio.Domain.BO
{
	[Flags]
	public enum Weekdays
	{
		None = 0x00,
		Monday = 0x01,
		Tuesday = 0x02,
		Wednesday = 0x04,
		Thursday = 0x08,
		Friday = 0x10,
		Saturday = 0x20,
		Sunday = 0x40
	}
}
