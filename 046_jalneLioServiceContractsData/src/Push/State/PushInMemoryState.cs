/*
 * Serializable snapshot of one named in-memory push store, with a required item count and an
 * optional nested PushQueueStateDetails breakdown.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    [DataContract]
    public class PushInMemoryState
    {
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "count", IsRequired = true)]
        public int Count { get; set; }

        [DataMember(Name = "details")]
        public PushQueueStateDetails[] Details { get; set; }
    }
}
