/*
 * Result of reporting registrations, split into Crm ids that were reported and those that failed.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class RegistrationReportResult
	{
		/// <summary>
		/// Starts both lists empty rather than null; the other constructor keeps whatever IList it
		/// is given.
		/// </summary>
		public RegistrationReportResult()
			: this(new List<string>(), new List<string>())
		{
		}

		public RegistrationReportResult(IList<string> reportedCrmIds, IList<string> failedCrmIds)
		{
			ReportedCrmIds = reportedCrmIds;
			FailedCrmIds = failedCrmIds;
		}

		[DataMember]
		[ProtoMember(1, IsRequired = true)]
		public IList<string> ReportedCrmIds { get; set; }

		[DataMember]
		[ProtoMember(2, IsRequired = true)]
		public IList<string> FailedCrmIds { get; set; }
	}
}
