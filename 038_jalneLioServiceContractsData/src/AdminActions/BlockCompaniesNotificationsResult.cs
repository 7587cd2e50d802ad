/*
 * Reports, by company id, which companies had notifications blocked and which failed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class BlockCompaniesNotificationsResult
	{
		/// <summary>
		/// Starts both lists empty rather than null, so callers can add to them directly.
		/// </summary>
		public BlockCompaniesNotificationsResult()
			: this(new List<short>(), new List<short>())
		{
		}

		/// <summary>
		/// Stores the given lists as passed; a null argument leaves that property null.
		/// </summary>
		public BlockCompaniesNotificationsResult(List<short> blockedCompanyIds, List<short> failedCompanyIds)
		{
			BlockedCompanyIds = blockedCompanyIds;
			FailedCompanyIds = failedCompanyIds;
		}

		[DataMember]
		[ProtoMember(1, IsRequired = true)]
		public List<short> BlockedCompanyIds { get; set; }

		[DataMember]
		[ProtoMember(2, IsRequired = true)]
		public List<short> FailedCompanyIds { get; set; }
	}
}
