/*
 * Tracks the per-company state of counter recalculation: timestamps of the last attempts and of
 * completion, an optional deadline, a status, and markers used while the work runs in batches. The
 * company overload forwards to the id overload, so both share its defaults.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Counter
{
	public class CounterRecalculate : BaseEntity
	{
		protected CounterRecalculate()
		{
		}

		public CounterRecalculate(short companyId, DateTimeOffset? lastRecalculate, DateTimeOffset? lastTry,
								  DateTimeOffset? deadline = null, DateTimeOffset? whenCompleted = null)
		{
			LastRecalculate = lastRecalculate;
			Deadline = deadline;
			WhenCompleted = whenCompleted;

			CompanyId = companyId;
			// A missing lastTry becomes the current time, so a new record counts as just tried.
			// DailyExecutionTime starts at 0.
			LastTry = lastTry ?? SystemTime.NowOffset;
			DailyExecutionTime = 0;
		}

		public CounterRecalculate(Company company, DateTimeOffset? lastRecalculate, DateTimeOffset? lastTry,
								  DateTimeOffset? deadline = null, DateTimeOffset? whenCompleted = null)
			: this(company.Id, lastRecalculate, lastTry, deadline, whenCompleted)
		{
		}

		public virtual short CompanyId { get; protected set; }

		public virtual DateTimeOffset? LastRecalculate { get; set; }

		public virtual DateTimeOffset? Deadline { get; set; }

		public virtual CounterRecalculateStatus RecalculateStatus { get; set; }

		public virtual DateTimeOffset? LastTry { get; set; }

		
		public virtual DateTimeOffset? PreviousRecalculate { get; set; }

		public virtual int DailyExecutionTime { get; set; }

		
		public virtual DateTime? LastGuestWhenCreated { get; set; }

		public virtual Guid? LastSpecificLoginInfoId { get; set; }

		public virtual DateTimeOffset? WhenStarted { get; set; }
		public virtual DateTimeOffset? WhenCompleted { get; set; }


		/// <summary>
		/// True only for the two staging outcomes, aborted or completed; any other status reads as
		/// not staged.
		/// </summary>
		public virtual bool IsStaged => RecalculateStatus == CounterRecalculateStatus.StagingAborted ||
									    RecalculateStatus == CounterRecalculateStatus.StagingCompleted;

		/// <summary>
		/// Progress is judged only by whether LastGuestWhenCreated is set. Clearing it ends the
		/// in-progress state whatever the status is.
		/// </summary>
		public virtual bool IsBatchedCalculationInProgress => LastGuestWhenCreated != null;


		public override string ToString()
		{
			// whenStarted is left out of the text when it has no value.
			string started = !WhenStarted.HasValue ? "" : $", whenStarted: {WhenStarted}";
			return $"CompanyId: {CompanyId}, lastRecalculate: {LastRecalculate}, status: {RecalculateStatus}{started}";
		}
	}
}
