/*
 * Snapshot of one include-in-network scheduled task, sent over both the data-contract and protobuf
 * serializers. It carries the CRM ids, status, timing, counters of runs and failures, and the
 * current stage and error text. The public constructor fills every member in one call.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	[ProtoContract]
	public class IncludeInNetworkProgressInfo
	{
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public int Id { get; set; }
		
		[DataMember(IsRequired = false)]
		[ProtoMember(2, IsRequired = false)]
		public string CrmId { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(3, IsRequired = false)]
		public string OldCrmId { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(4, IsRequired = true)]
		public ScheduledTaskStatus Status { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(5, IsRequired = false)]
		public GrpcDateTimeOffset LastExecuted { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(6, IsRequired = false)]
		public long TotalExecutionTime { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public int Fails { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public int Executions { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(9, IsRequired = false)]
		public string Stage { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(10, IsRequired = false)]
		public string Error { get; set; }

		/// <summary>
		/// Parameterless constructor for serializers and subclasses. It leaves every member at its
		/// default: Id, Fails and Executions are 0 and the strings are null.
		/// </summary>
		protected IncludeInNetworkProgressInfo()
		{
		}

		public IncludeInNetworkProgressInfo(int id,
			string crmId,
			string oldCrmId,
			ScheduledTaskStatus status,
			DateTimeOffset? lastExecuted,
			long totalExecutionTime,
			int fails,
			int executions,
			string stage,
			string error)
		{
			Id = id;
			CrmId = crmId;
			OldCrmId = oldCrmId;
			Status = status;
			// The nullable DateTimeOffset is turned into the gRPC wrapper type by a conversion
			// that this assignment requires that type to define.
			LastExecuted = lastExecuted;
			TotalExecutionTime = totalExecutionTime;
			Fails = fails;
			Executions = executions;
			Stage = stage;
			Error = error;
		}
	}
}
