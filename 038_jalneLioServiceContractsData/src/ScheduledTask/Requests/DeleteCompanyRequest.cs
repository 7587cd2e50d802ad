/*
 * Requests the deletion of a single organization or network as a scheduled task. The priority
 * defaults to 5, and deletion in the daytime is disallowed unless the caller passes true.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class DeleteCompanyRequest
	{
		/// <summary>
		/// A private parameterless constructor for the serializers.
		/// </summary>
		DeleteCompanyRequest() { }

		public DeleteCompanyRequest(Guid organizationOrNetworkId, string userName, byte taskPriority = 5, bool allowDeletionInDayTime = false) {
			OrganizationOrNetworkId		= organizationOrNetworkId;
			TaskPriority				= taskPriority;
			UserName					= userName;
			AllowDeletionInDayTime		= allowDeletionInDayTime;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }

		/// <summary>
		/// TaskPriority is optional on the wire. When it is absent after deserialization it holds
		/// the byte default 0, not the constructor default 5.
		/// </summary>
		[DataMember]
		[ProtoMember(2)]
		public byte TaskPriority { get; private set; }

		[DataMember]
		[ProtoMember(3)]
		public bool AllowDeletionInDayTime { get; private set; }

		/// <summary>
		/// The user name is required in both formats and uses tag 99, as in the other standalone
		/// task requests.
		/// </summary>
		[ProtoMember(99, IsRequired = true)]
		[DataMember(IsRequired = true)]
		public string UserName { get; private set; }
	}
}
