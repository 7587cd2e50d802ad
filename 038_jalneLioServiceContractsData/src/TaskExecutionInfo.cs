/*
 * Reports the progress or failure of a batched background task, with wire member names given in
 * camelCase. One public constructor records progress counters and step name, and the other records
 * an error message. Both leave Success false, and the protected constructor serves serializers and
 * subclasses.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract]
	public class TaskExecutionInfo
	{
		protected TaskExecutionInfo()
		{
		}

		public TaskExecutionInfo(DateTimeOffset finishAt, int batchSize, int progress, int total, string stepName)
		{
			Success = false;
			FinishAt = finishAt;
			BatchSize = batchSize;
			Progress = progress;
			Total = total;
			StepName = stepName;
		}

		public TaskExecutionInfo(string errorMessage)
		{
			Success = false;
			ErrorMessage = errorMessage;
		}

		/// <summary>
		/// Sent under the name "startedAt", so clients read this value by that name and not by
		/// FinishAt.
		/// </summary>
		[DataMember(Name = "startedAt")]
		public DateTimeOffset FinishAt { get; set; }

		[DataMember(Name = "batchSize")]
		public int BatchSize { get; set; }

		[DataMember(Name = "success")]
		public bool Success { get; set; }

		/// <summary>
		/// Neither constructor sets this or PreviousExecutionFailed, so both stay false until
		/// assigned.
		/// </summary>
		[DataMember(Name = "completed")]
		public bool Completed { get; set; }

		[DataMember(Name = "previousExecutionFailed")]
		public bool PreviousExecutionFailed { get; set; }

		[DataMember(Name = "progress")]
		public int Progress { get; set; }

		[DataMember(Name = "total")]
		public int Total { get; set; }

		[DataMember(Name = "stepName")]
		public string StepName { get; set; }

		[DataMember(Name = "errorMessage")]
		public string ErrorMessage { get; set; }
	}
}
