/*
 * Asks for guest counter changes by sending the highest revision the caller already holds. The
 * member is required, so deserialization fails without it.
 */
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "guestCountersRequest")]
    public class SynchronizeGuestCountersRequest
    {
        public SynchronizeGuestCountersRequest(long maxKnownRevision)
        {
            MaxKnownRevision = maxKnownRevision;
        }

        [DataMember(Name = "maxKnownRevision", IsRequired = true)]
        public long MaxKnownRevision { get; set; }
    }
}
