/*
 * Requests the deletion of several companies by CRM id as a scheduled task. It can also check POS
 * synchronizations over a period given in months, and it takes a task priority that defaults to 4.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class DeleteCompaniesRequest
	{
		DeleteCompaniesRequest() { }

		public DeleteCompaniesRequest(
			string[] crmIds, string userName, bool checkingPosSynchronizations, int checkingPeriodInMonths, byte scheduledTaskPriority = 4) {
			CrmIds							= crmIds;
			UserName						= userName;
			CheckingPosSynchronizations		= checkingPosSynchronizations;
			CheckingPeriodInMonths			= checkingPeriodInMonths;
			ScheduledTaskPriority			= scheduledTaskPriority;
		}

		/// <summary>
		/// The protobuf tags in this class are 1, 3, 4, 5 and 99. Changing an existing tag would
		/// stop older serialized payloads from being read correctly.
		/// </summary>
		[DataMember]
		[ProtoMember(1)]
		public string[] CrmIds { get; private set; }

		[DataMember]
		[ProtoMember(3)]
		public bool CheckingPosSynchronizations { get; private set; }

		[DataMember]
		[ProtoMember(4)]
		public int CheckingPeriodInMonths { get; private set; }


		/// <summary>
		/// The default of 4 applies only through the public constructor. A deserialized request
		/// that lacks this member reads 0.
		/// </summary>
		[DataMember]
		[ProtoMember(5)]
		public byte ScheduledTaskPriority { get; private set; }

		/// <summary>
		/// UserName is required by both serializers, unlike the other members of this class.
		/// </summary>
		[ProtoMember(99, IsRequired = true)]
		[DataMember(IsRequired = true)]
		public string UserName { get; private set; }
	}
}
