/*
 * Defines requests that each change one setting of a single scheduled task. Each derives from
 * ScheduledTaskRequest, which carries the task id and user name, and adds one value: priority,
 * batch size, lock wait timeout, session type, complexity, external id or run time. The base lists
 * these subtypes under separate ProtoInclude tags, so protobuf can restore the concrete type from
 * a base-typed message. StopTaskRequest stands apart; it does not inherit the base and takes an
 * optional task id.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask.Requests
{
	/// <summary>
	/// Subtype tags 100 to 800 sit beside the base field tags 1 and 2. Each subtype's fields travel
	/// in their own nested message, so a subclass can number its field 1 without a clash. A new
	/// subtype needs an unused include tag, and existing tags must not change.
	/// </summary>
	[DataContract]
	[ProtoContract]
	[ProtoInclude(100, typeof(SetTaskPriorityRequest))]
	[ProtoInclude(200, typeof(SetBatchSizeRequest))]
	[ProtoInclude(300, typeof(SetWaitLockTimeoutRequest))]
	[ProtoInclude(400, typeof(SetSessionTypeRequest))]
	[ProtoInclude(500, typeof(ChangeTaskStatusRequest))]
	[ProtoInclude(600, typeof(RunTaskRequest))]
	[ProtoInclude(700, typeof(SetTaskComplexityRequest))]
	[ProtoInclude(800, typeof(SetExternalIdRequest))]
	public class ScheduledTaskRequest
	{
		/// <summary>
		/// This protected constructor lets the private parameterless constructors of the derived
		/// types chain to it during deserialization.
		/// </summary>
		protected ScheduledTaskRequest() { }

		public ScheduledTaskRequest(int taskId, string userName) {
			TaskId   = taskId;
			UserName = userName;
		}

		/// <summary>
		/// Set only by the public constructor or by the serializers, through the private setter.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public int TaskId { get; private set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string UserName { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class SetBatchSizeRequest : ScheduledTaskRequest
	{
		SetBatchSizeRequest() { }

		/// <summary>
		/// No range is checked, so a zero or negative batch size is passed on as given.
		/// </summary>
		public SetBatchSizeRequest(int taskId, int batchSize, string userName) : base(taskId, userName) {
			BatchSize = batchSize;
		}

		/// <summary>
		/// BatchSize and ExternalId have public setters, unlike the values in the other
		/// single-setting requests.
		/// </summary>
		[DataMember]
		[ProtoMember(1)]
		public int BatchSize { get; set; }
	}
	
	[DataContract]
	[ProtoContract]
	public sealed class SetExternalIdRequest : ScheduledTaskRequest
	{
		SetExternalIdRequest() { }

		public SetExternalIdRequest(int taskId, string externalId, string userName) : base(taskId, userName) {
			ExternalId = externalId;
		}

		[DataMember]
		[ProtoMember(1)]
		public string ExternalId { get; set; }
	}


	[DataContract]
	[ProtoContract]
	public sealed class SetSessionTypeRequest : ScheduledTaskRequest
	{
		SetSessionTypeRequest() { }

		/// <summary>
		/// The SessionType value is sent as its enum number under field tag 1 of this subtype.
		/// </summary>
		public SetSessionTypeRequest(int taskId, SessionType sessionType, string userName) : base(taskId, userName) {
			SessionType = sessionType;
		}

		[DataMember]
		[ProtoMember(1)]
		public SessionType SessionType { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class SetTaskComplexityRequest : ScheduledTaskRequest
	{
		SetTaskComplexityRequest() { }

		public SetTaskComplexityRequest(int taskId, ScheduledTaskComplexity complexity, string userName) : base(taskId, userName) {
			Complexity = complexity;
		}

		[DataMember]
		[ProtoMember(1)]
		public ScheduledTaskComplexity Complexity { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class SetTaskPriorityRequest : ScheduledTaskRequest
	{
		SetTaskPriorityRequest() { }

		/// <summary>
		/// A byte limits the priority to the range 0 to 255.
		/// </summary>
		public SetTaskPriorityRequest(int taskId, byte priority, string userName) : base(taskId, userName) {
			Priority = priority;
		}

		[DataMember]
		[ProtoMember(1)]
		public byte Priority { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class SetWaitLockTimeoutRequest : ScheduledTaskRequest
	{
		SetWaitLockTimeoutRequest() { }

		/// <summary>
		/// A null timeout is allowed; protobuf then leaves field 1 out of the message.
		/// </summary>
		public SetWaitLockTimeoutRequest(int taskId, int? waitLockTimeout, string userName) : base(taskId, userName) {
			WaitLockTimeout = waitLockTimeout;
		}

		[DataMember]
		[ProtoMember(1)]
		public int? WaitLockTimeout { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class StopTaskRequest
	{
		StopTaskRequest() { }

		/// <summary>
		/// The task id may be null. Because this class is not derived from ScheduledTaskRequest, it
		/// is not covered by the base ProtoInclude list.
		/// </summary>
		public StopTaskRequest(int? taskId, string userName) {
			TaskId   = taskId;
			UserName = userName;
		}

		[DataMember]
		[ProtoMember(1)]
		public int? TaskId { get; private set; }

		[DataMember]
		[ProtoMember(2)]
		public string UserName { get; private set; }
	}

	[DataContract]
	[ProtoContract]
	public sealed class RunTaskRequest : ScheduledTaskRequest
	{
		RunTaskRequest() { }

		/// <summary>
		/// No range is checked, so zero or negative values are passed on as given.
		/// </summary>
		public RunTaskRequest(int taskId, int timeToExecuteSeconds, string userName) : base(taskId, userName) {
			TimeToExecuteSeconds = timeToExecuteSeconds;
		}

		[DataMember]
		[ProtoMember(1)]
		public int TimeToExecuteSeconds { get; private set; }
	}
}
