/*
 * Requests a scheduled deletion of guests for an organization or network. It chooses a
 * DeleteGuestsMode, says whether daytime deletion is allowed, and records the requesting user.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class DeleteGuestsTaskRequest
	{
		/// <summary>
		/// This parameterless constructor is public, unlike the private ones on the sibling request
		/// types, so any code can create an empty instance.
		/// </summary>
		public DeleteGuestsTaskRequest() { }

		public DeleteGuestsTaskRequest(Guid organizationOrNetworkId, DeleteGuestsMode mode, bool allowDeletionInDayTime, string userName) {
			OrganizationOrNetworkId = organizationOrNetworkId;
			Mode = mode;
			AllowDeletionInDayTime = allowDeletionInDayTime;
			UserName = userName;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid OrganizationOrNetworkId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public DeleteGuestsMode Mode { get; private set; }

		/// <summary>
		/// AllowDeletionInDayTime is required for data contracts but optional for protobuf, where a
		/// missing value reads as false.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = false)]
		public bool AllowDeletionInDayTime { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(99, IsRequired = true)]
		public string UserName { get; private set; }
	}
}
