/*
 * Holds push-queue state for batched and single pushes, each created with a zero default count.
 */
namespace jalneLio.Domain.BO.Push
{
	public class GuestChangedSubscriptionSenderState
	{
		public PushQueueStateDetails BatchesState { get; } = new PushQueueStateDetails("Batches", 0);

		public PushQueueStateDetails SinglesState { get; } = new PushQueueStateDetails("Single pushes", 0);
	}
}
