/*
 * Byte priority from 0 to 10; values 1 and 2 have no name.
 */
namespace jalneLio.Domain.BO.ScheduledTask
{
	public enum ScheduledTaskPriority : byte
	{
		Lowest = 0,
		Low = 3,
		BelowNormal = 4,
		Normal = 5,
		AboveNormal = 6,
		BelowHigh = 7,
		High = 8,
		Higher = 9,
		Highest = 10
	}
}
