/*
 * Bundles the snapshots of the in-memory batch, in-memory single and database push request stores.
 */
namespace jalneLio.Service.Contracts.Data.Push.State
{
    public class PushQueueState
    {
        public PushInMemoryState InMemoryBatchRequests { get; set; }

        public PushInMemoryState InMemorySingleRequests { get; set; }

        public PushDbStateState DbRequests { get; set; }
    }
}
