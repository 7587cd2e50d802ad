/*
 * A named count whose Details array holds child nodes of the same type, so a breakdown can nest to
 * any depth. A null Details ends a branch.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    [DataContract]
    public class PushQueueStateDetails
    {
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "count", IsRequired = true)]
        public int Count { get; set; }

        [DataMember(Name = "details")]
        public PushQueueStateDetails[] Details { get; set; }
    }
}
