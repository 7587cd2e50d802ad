/*
 * Delivery state of a system event, from None through sent, failed or partially sent.
 */
namespace jalneLio.Domain.BO.SystemEvents
{
	public enum SystemEventSendingStatus
	{
		None = 0,

		ReadyToSend = 1,

		Sent = 2,

		FailedToSend = 3,

		Unoptimized = 4,

		PartiallySent = 5
	}
}
