/*
 * Tracks the running statistics of one stage of a scheduled task. The string constructor records
 * the start time. Each iteration calls StartIteration, which stamps LastSessionStart, and then
 * SetSuccessfulIteration or SetFailedIteration, which add the elapsed milliseconds to
 * ExecutionTime. The failed variant also counts the failure and keeps its message, and MakeCopy
 * returns a snapshot.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
	[DataContract]
	public class ScheduledTaskStageResult
	{
		public ScheduledTaskStageResult() { }

		public ScheduledTaskStageResult(string stage)
		{
			Stage = stage;
			StartedOn = SystemTime.NowOffset;
			// Elapsed time starts at 0 and only grows as iterations end.
			ExecutionTime = 0;
		}

		[DataMember]
		public string Stage { get; set; }

		[DataMember(IsRequired = true)]
		public DateTimeOffset StartedOn { get; set; }

		[DataMember(IsRequired = true)]
		public DateTimeOffset LastSessionStart { get; set; }

		[DataMember(IsRequired = false)]
		public int ExecutionTime { get; set; }

		[DataMember(IsRequired = true)]
		public int Fails { get; set; }

		[DataMember(IsRequired = true)]
		public int Progress { get; set; }

		[DataMember]
		public int Iterations { get; set; }

		[DataMember]
		public string LastErrorMessage { get; set; }

		public void StartIteration()
		{
			Iterations++;
			// Sets the reference point that the two Set...Iteration methods measure from. They
			// must be called after this, or they measure from the default DateTimeOffset.
			LastSessionStart = SystemTime.NowOffset;
		}

		public void ReportProgress(int progress)
		{
			// Adds to the stored value instead of replacing it, so reporting 10 and then 15 leaves
			// Progress at 25.
			Progress += progress;
		}

		public void SetSuccessfulIteration()
		{
			// The elapsed time is cut to whole milliseconds, so a session of 1.9 ms adds 1.
			ExecutionTime += (int)(SystemTime.NowOffset - LastSessionStart).TotalMilliseconds;
		}

		public void SetFailedIteration(string errorMessage)
		{
			ExecutionTime += (int)(SystemTime.NowOffset - LastSessionStart).TotalMilliseconds;
			// The Fails count and the last message are updated only on failure; a successful
			// iteration leaves LastErrorMessage as it was.
			Fails++;
			LastErrorMessage = errorMessage;
		}

		public ScheduledTaskStageResult MakeCopy()
		{
			// Copies each property into a new instance created with the parameterless constructor,
			// so StartedOn is taken from the source and is not stamped again.
			return new ScheduledTaskStageResult
			{
				ExecutionTime = this.ExecutionTime,
				Fails = this.Fails,
				Progress = this.Progress,
				Iterations = this.Iterations,
				LastErrorMessage = this.LastErrorMessage,
				Stage = this.Stage,
				LastSessionStart = this.LastSessionStart,
				StartedOn = this.StartedOn
			};
		}
	}
}
