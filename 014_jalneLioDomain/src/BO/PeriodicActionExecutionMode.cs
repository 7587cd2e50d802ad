/*
 * Whether a periodic action runs over all guests or in batches.
 */
namespace jalneLio.Domain.BO
{
	public enum PeriodicActionExecutionMode
	{
		AllGuests,
		Batched
	}
}
