/*
 * Counters and flags that a scheduled company deletion reports back, sent as public fields.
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
