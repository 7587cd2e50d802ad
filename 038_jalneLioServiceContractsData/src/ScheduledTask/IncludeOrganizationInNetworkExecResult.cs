/*
 * Extends the network-migration conflicts result with two nullable organization flags, which may
 * be left unset.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public class IncludeOrganizationInNetworkExecResult : MigrateToNetworkConflicts
	{
		[DataMember]
		public bool? IsOrganizationHaveGuestCounters { get; set; }

		[DataMember]
		public bool? IsOrganizationEmpty { get; set; }
	}
}
