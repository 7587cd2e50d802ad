/*
 * Requests that one operation type be applied to tasks in bulk. It names no task id and records
 * the user name, which both serializers treat as required.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class ChangeTasksStatusesRequest
	{
		/// <summary>
		/// A private parameterless constructor for use by the serializers.
		/// </summary>
		ChangeTasksStatusesRequest() { }

		public ChangeTasksStatusesRequest(ScheduledTaskOperationType operationType, string userName) {
			UserName      = userName;
			OperationType = operationType;
		}
		
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public ScheduledTaskOperationType OperationType { get; set; }

		/// <summary>
		/// UserName uses tag 99, the same tag the other standalone task requests use for their user
		/// name.
		/// </summary>
		[ProtoMember(99, IsRequired = true)]
		[DataMember(IsRequired = true)]
		public string UserName { get; private set; }
	}
}
