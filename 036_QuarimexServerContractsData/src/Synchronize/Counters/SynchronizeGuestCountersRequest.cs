using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    /// <summary>
    /// Запрос синхронизации счётчиков гостей.
    /// </summary>
    [DataContract(Name = "guestCountersRequest")]
    public class SynchronizeGuestCountersRequest
    {
        /// <summary>
        /// This is the highest revision the terminal already holds. The response should contain
        /// only newer counter changes.
        /// </summary>
        public SynchronizeGuestCountersRequest(long maxKnownRevision)
        {
            MaxKnownRevision = maxKnownRevision;
        }

        /// <summary>
        /// Текущий "знакомый" POS'у максимальный REV.
        /// </summary>
        [DataMember(Name = "maxKnownRevision", IsRequired = true)]
        public long MaxKnownRevision { get; set; }
    }
}
