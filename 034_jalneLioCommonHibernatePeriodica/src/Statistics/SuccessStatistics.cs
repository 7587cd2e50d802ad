/*
 * Counts successful and failed job attempts per key, grouped by calendar day. TrackAttempt finds
 * or creates today's bucket and the key's detail inside it. It then increments the success or
 * error counter with Interlocked, so concurrent jobs do not lose counts.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Statistics
{
	public sealed class SuccessStatistics : ISuccessStatistics
	{
		private readonly ConcurrentDictionary<DateTime, ConcurrentDictionary<string, ISuccessStatisticsDetail>> cache =
			new ConcurrentDictionary<DateTime, ConcurrentDictionary<string, ISuccessStatisticsDetail>>();

		public SuccessStatistics()
		{
			StartDate = SystemTime.Now;
		}

		public void TrackAttempt(string key, bool isSuccess)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			var date = SystemTime.Now.Date;
			// The time part is dropped, so all attempts on one day share a bucket.
			var byDate = cache.GetOrAdd(date, _ => new ConcurrentDictionary<string, ISuccessStatisticsDetail>());
			var byKey = byDate.GetOrAdd(key, _ => new SuccessStatisticsDetail());
			byKey.TrackResult(isSuccess);
		}

		public DateTime StartDate { get; }

		public IDictionary<string, ISuccessStatisticsDetail> GetByDate(DateTime date)
		{
			// Reading a day with no data adds an empty bucket for it and returns that bucket.
			return cache.GetOrAdd(date.Date, _ => new ConcurrentDictionary<string, ISuccessStatisticsDetail>());
		}
	}

	public class SuccessStatisticsDetail : ISuccessStatisticsDetail
	{
		private DateTime? lastSuccessDate;
		private DateTime? lastErrorDate;

		private int errors;
		public int Errors => errors;

		private int success;
		public int Success => success;

		public DateTime? LastSuccessDate => lastSuccessDate;

		public DateTime? LastErrorDate => lastErrorDate;

		public void TrackResult(bool isSuccess)
		{
			if (isSuccess)
			{
				lastSuccessDate = SystemTime.Now;
				Interlocked.Increment(ref success);
			}
			else
			{
				lastErrorDate = SystemTime.Now;
				Interlocked.Increment(ref errors);
			}
		}

		/// <summary>
		/// Resets only the error count; the success count and both dates stay.
		/// </summary>
		public void CleanUpErrors()
		{
			Interlocked.Exchange(ref errors, 0);
		}

		public override string ToString()
		{
			// Total is the sum of both counters; LastErrorDate is not printed.
			return $"LastSuccessDate = {LastSuccessDate}, Success = {success}, Errors = {errors}, Total = {success + errors}";
		}
	}
}
