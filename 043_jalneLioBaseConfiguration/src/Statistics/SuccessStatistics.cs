/*
 * Keeps success and error counts per key for each calendar day in a two-level concurrent
 * dictionary, outer keyed by date at midnight and inner by key, each entry a
 * SuccessStatisticsDetail. TrackAttempt records into the current day's bucket, and GetByDate hands
 * back one day's inner dictionary.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using jalneLio.Common;

namespace jalneLio.Base.Configuration.Statistics
{
    public sealed class SuccessStatistics : ISuccessStatistics
    {
        #region Implementation of ISuccessStatistics

        public SuccessStatistics()
        {
            StartDate = SystemTime.Now;
        }

        public void TrackAttempt(string key, bool isSuccess)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }

            var date = SystemTime.Now.Date;
            
            // Passing a time of day such as 14:30 still picks that day's bucket, because only the
            // date part is used.
            var byDate = cache.GetOrAdd(date, _ => new ConcurrentDictionary<string, SuccessStatisticsDetail>());
            var byKey = byDate.GetOrAdd(key, _ => new SuccessStatisticsDetail());

            byKey.TrackResult(isSuccess);
        }

        public IDictionary<string, SuccessStatisticsDetail> GetByDate(DateTime date)
        {
            // Asking for a day with no data adds an empty bucket for it and returns the stored
            // dictionary itself, so later attempts show up in it.
            return cache.GetOrAdd(date.Date, _ => new ConcurrentDictionary<string, SuccessStatisticsDetail>());
        }

        public DateTime StartDate { get; private set; }

        #endregion

        private readonly ConcurrentDictionary<DateTime, ConcurrentDictionary<string, SuccessStatisticsDetail>> cache = new ConcurrentDictionary<DateTime, ConcurrentDictionary<string, SuccessStatisticsDetail>>();
    }
}
