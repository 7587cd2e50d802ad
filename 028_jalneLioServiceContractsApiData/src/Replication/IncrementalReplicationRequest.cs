/*
 * Replication request with an added required revision number.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;

namespace jalneLio.Service.Contracts.Api.Data.Replication
{
    [DataContract]
    public class IncrementalReplicationRequest : ReplicationRequest
    {
        [DataMember(Name = "revision", IsRequired = true)]
        public long Revision { get; set; }

        /// <summary>
        /// Appends the revision to the base text, giving for example "... Size:2KB Revision:42".
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()} Revision:{Revision}";
        }
    }
}
