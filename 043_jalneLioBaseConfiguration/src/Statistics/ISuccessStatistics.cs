/*
 * Contract for counting successful and failed attempts per string key, grouped by day, plus when
 * tracking started.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Base.Configuration.Statistics
{
    public interface ISuccessStatistics
    {
        void TrackAttempt(string key, bool isSuccess);
        IDictionary<string, SuccessStatisticsDetail> GetByDate(DateTime date);
        DateTime StartDate { get; }
    }
}
