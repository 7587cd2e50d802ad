/*
 * Serializable snapshot of the database push requests: a required total count and an optional
 * breakdown as PushQueueStateDetails.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    [DataContract]
    public class PushDbStateState
    {
        [DataMember(Name = "count", IsRequired = true)]
        public int Count { get; set; }

        [DataMember(Name = "details")]
        public PushQueueStateDetails[] Details { get; set; }
    }
}
