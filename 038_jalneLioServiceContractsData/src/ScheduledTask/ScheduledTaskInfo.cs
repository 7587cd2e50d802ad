/*
 * Describes one scheduled task for both data contract and protobuf serialization: identity,
 * priority, complexity, status, timing, failure counts, progress, text fields and permission
 * flags. For protobuf, the two timestamps are stored in private GrpcDateTimeOffset fields. Data
 * contracts see DateTimeOffset properties that convert to and from those fields, so both formats
 * carry the same moments. The constructor copies each argument into the property of the same name.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	[ProtoContract]
	public class ScheduledTaskInfo
	{
		/// <summary>
		/// A public parameterless constructor, used by the serializers and by callers that fill the
		/// properties one at a time.
		/// </summary>
		public ScheduledTaskInfo() { }

		public ScheduledTaskInfo(int id, string taskType, byte priority, ScheduledTaskComplexity complexity,
			DateTimeOffset createdOn, string companyName, string user, ScheduledTaskStatus status, string statusName,
			DateTimeOffset? lastExecuted, int? executionTime, long totalExecutionTime, int fails,
			int totalFails, int maxFails, int executions, int batchSize, string stage,
			int progress, string parameters, string error, string results, string description,
			SessionType sessionType, int? waitLockTimeout, string statistics, bool canManageTask, string externalId, bool canBeRestored)
		{
			Id = id;
			TaskType = taskType;
			Priority = priority;
			Complexity = complexity;
			// Goes through the CreatedOn setter, which converts the value to GrpcDateTimeOffset
			// implicitly.
			CreatedOn = createdOn;
			CompanyName = companyName;
			User = user;
			Status = status;
			StatusName = statusName;
			// A null lastExecuted leaves the protobuf backing field null.
			LastExecuted = lastExecuted;
			ExecutionTime = executionTime;
			TotalExecutionTime = totalExecutionTime;
			Fails = fails;
			TotalFails = totalFails;
			MaxFails = maxFails;
			Executions = executions;
			BatchSize = batchSize;
			Stage = stage;
			Progress = progress;
			Parameters = parameters;
			Error = error;
			Results = results;
			Description = description;
			SessionType = sessionType;
			WaitLockTimeout = waitLockTimeout;
			Statistics = statistics;
			CanManageTask = canManageTask;
			ExternalId = externalId;
			CanBeRestored = canBeRestored;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public int Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string TaskType { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public byte Priority { get; set; }

		/// <summary>
		/// Backing field for CreatedOn under protobuf tag 4. Data contracts ignore it and serialize
		/// the CreatedOn property instead.
		/// </summary>
		[IgnoreDataMember]
		[ProtoMember(4, IsRequired = true)]
		private GrpcDateTimeOffset createdOn;

		/// <summary>
		/// When the backing field is null, for example on a new instance, the getter returns
		/// default(DateTimeOffset) instead of throwing.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoIgnore]
		public DateTimeOffset CreatedOn { get => createdOn?.ToDateTimeOffset() ?? default; set => this.createdOn = value; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public string CompanyName { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public string User { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public ScheduledTaskStatus Status { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public string StatusName { get; set; }

		/// <summary>
		/// Backing field for LastExecuted under protobuf tag 9; it holds null whenever LastExecuted
		/// is set to null.
		/// </summary>
		[IgnoreDataMember]
		[ProtoMember(9, IsRequired = true)]
		private GrpcDateTimeOffset lastExecuted;

		/// <summary>
		/// A null value maps to null in both directions; a non-null value is cast explicitly to
		/// GrpcDateTimeOffset.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoIgnore]
		public DateTimeOffset? LastExecuted { get => lastExecuted?.ToDateTimeOffset(); set => this.lastExecuted = value.HasValue ? (GrpcDateTimeOffset)value.Value : null; }

		[DataMember(IsRequired = false)]
		[ProtoMember(10, IsRequired = false)]
		public int? ExecutionTime { get; set; }

		/// <summary>
		/// Optional in both formats; a missing value reads as 0.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(11, IsRequired = false)]
		public long TotalExecutionTime { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(12, IsRequired = true)]
		public int Fails { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(13, IsRequired = true)]
		public int TotalFails { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(14, IsRequired = true)]
		public int MaxFails { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(15, IsRequired = true)]
		public int Executions { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(16, IsRequired = true)]
		public int BatchSize { get; set; }

		/// <summary>
		/// The field tags do not follow the order of the constructor parameters. Tags 1 to 29 are
		/// all in use, and none may be renumbered without breaking existing payloads.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(17, IsRequired = false)]
		public SessionType SessionType { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(18, IsRequired = false)]
		public int? WaitLockTimeout { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(19, IsRequired = false)]
		public string Stage { get; set; }

		/// <summary>
		/// Progress is required in both formats, so a receiver always gets a number, even 0.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(20, IsRequired = true)]
		public int Progress { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(21, IsRequired = false)]
		public string Parameters { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(22, IsRequired = false)]
		public string Error { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(23, IsRequired = false)]
		public string Results { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(24, IsRequired = false)]
		public string Statistics { get; set; }


		[DataMember(IsRequired = false)]
		[ProtoMember(25, IsRequired = false)]
		public string Description { get; set; }

		/// <summary>
		/// CanManageTask and CanBeRestored are required flags, so both serializers expect them to
		/// be present.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(26, IsRequired = true)]
		public bool CanManageTask { get; set; }


		[DataMember(IsRequired = true)]
		[ProtoMember(27, IsRequired = true)]
		public bool CanBeRestored { get; set; }


		/// <summary>
		/// Complexity keeps tag 28 even though the constructor sets it near the start.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(28, IsRequired = true)]
		public ScheduledTaskComplexity Complexity { get; set; }


		[DataMember(IsRequired = false)]
		[ProtoMember(29, IsRequired = false)]
		public string ExternalId { get; set; }

	}
}
