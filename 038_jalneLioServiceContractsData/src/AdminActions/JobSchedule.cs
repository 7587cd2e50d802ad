/*
 * Describes a background job's schedule for transfer over data contracts and protobuf: identity,
 * job type name, enabled flag, interval or cron expression, repeat and refire counts, a JSON
 * payload, the schedule kind and a timeout. The public parameterless constructor lets serializers
 * and object initializers fill it, while the full constructor copies each argument into the
 * matching property one to one.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	/// <summary>
	/// Shedule of background job
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class JobSchedule
	{
		public JobSchedule()
		{
		}

		/// <summary>
		/// Arguments map in order to properties with protobuf tags 1 to 12; a new property needs
		/// both a new argument here and an unused tag.
		/// </summary>
		public JobSchedule(
			Guid id,
			string name,
			string type,
			bool isEnabled,
			int interval,
			string hangfireCron,
			int? repeatCount,
			int refireCount,
			string dataJson,
			JobScheduleType scheduleType,
			string cronDescription,
			string timeout)
		{
			Id = id;
			Name = name;
			Type = type;
			IsEnabled = isEnabled;
			Interval = interval;
			HangfireCron = hangfireCron;
			RepeatCount = repeatCount;
			RefireCount = refireCount;
			DataJson = dataJson;
			ScheduleType = scheduleType;
			CronDescription = cronDescription;
			Timeout = timeout;
		}

		[ProtoMember(1)]
		[DataMember]
		public Guid Id { get; set; }

		[ProtoMember(2)]
		[DataMember]
		public string Name { get; set; }

		[ProtoMember(3)]
		[DataMember]
		public string Type { get; set; }

		[ProtoMember(4)]
		[DataMember]
		public bool IsEnabled { get; set; }

		[ProtoMember(5)]
		[DataMember]
		public int Interval { get; set; }

		[ProtoMember(6)]
		[DataMember]
		public string HangfireCron { get; set; }

		/// <summary>
		/// Nullable, so a missing repeat count stays distinct from zero.
		/// </summary>
		[ProtoMember(7)]
		[DataMember]
		public int? RepeatCount { get; set; }

		[ProtoMember(8)]
		[DataMember]
		public int RefireCount { get; set; }

		[ProtoMember(9)]
		[DataMember]
		public string DataJson { get; set; }

		[ProtoMember(10)]
		[DataMember]
		public JobScheduleType ScheduleType { get; set; }

		/// <summary>
		/// IsRequired = false lets a data contract message omit this and Timeout; Timeout is kept
		/// as a string, not a TimeSpan.
		/// </summary>
		[ProtoMember(11)]
		[DataMember(IsRequired = false)]
		public string CronDescription { get; set; }

		[ProtoMember(12)]
		[DataMember(IsRequired = false)]
		public string Timeout { get; set; }
	}
}
