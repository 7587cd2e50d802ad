/*
 * Asks for one operation to be applied to a single scheduled task, which is identified by the
 * inherited task id and user name.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	[DataContract]
	[ProtoContract]
	public sealed class ChangeTaskStatusRequest : ScheduledTaskRequest
	{
		/// <summary>
		/// A private parameterless constructor, so that serializers can create the object before
		/// filling its members.
		/// </summary>
		ChangeTaskStatusRequest() { }

		public ChangeTaskStatusRequest(int taskId, ScheduledTaskOperationType operationType, string userName) : base(taskId, userName) {
			OperationType = operationType;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public ScheduledTaskOperationType OperationType { get; private set; }

		/// <summary>
		/// Excluded from data contracts and has no ProtoMember, so this flag is never sent by
		/// either serializer and stays local to the process that sets it.
		/// </summary>
		[IgnoreDataMember]
		public bool IsInternalWebCall { get; set; }
	}
}
