/*
 * Result of marking organizations deleted, listing the Crm ids that were renamed and those that
 * failed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class MarkOrganizationsAsDeletedResult
	{
		/// <summary>
		/// Starts both lists empty, not null, so callers can append without checks.
		/// </summary>
		public MarkOrganizationsAsDeletedResult()
			: this(new List<string>(), new List<string>())
		{
		}

		/// <summary>
		/// Stores the given lists as passed; a null argument leaves that property null.
		/// </summary>
		public MarkOrganizationsAsDeletedResult(List<string> renamedCrmIds, List<string> failedCrmIds)
		{
			RenamedCrmIds = renamedCrmIds;
			FailedCrmIds = failedCrmIds;
		}

		[DataMember]
		[ProtoMember(1, IsRequired = true)]
		public List<string> RenamedCrmIds { get; set; }

		[DataMember]
		[ProtoMember(2, IsRequired = true)]
		public List<string> FailedCrmIds { get; set; }
	}
}
