/*
 * Serializable result of a company deletion task: two flags and a count of saved entities, held as
 * public fields.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    [DataContract]
    public class CompanyDeletionResult
    {
        [DataMember]
        public bool IsLoginEntriesFilled;

        [DataMember]
        public bool IsLegalEntitiesFilled;

        [DataMember]
        public int SavedEntitiesCount;
    }
}
