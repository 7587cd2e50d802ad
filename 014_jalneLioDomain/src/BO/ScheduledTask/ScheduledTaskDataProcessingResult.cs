/*
 * Processing state of scheduled task data; None is zero.
 */
namespace jalneLio.Domain.BO.ScheduledTask
{
	public enum ScheduledTaskDataProcessingResult
	{
		None = 0,
		Success = 1,
		Fail = 2,
		Processing = 3
	}
}
