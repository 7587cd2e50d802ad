/*
 * Tracks success and failure of attempts per key. Each attempt updates a per-key detail holding
 * counts and last success or error times, and details can be read per date.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Common.Hibernate.PeriodicalTasks
{
    public interface ISuccessStatistics
    {
        void TrackAttempt(string key, bool isSuccess);

        IDictionary<string, ISuccessStatisticsDetail> GetByDate(DateTime date);

        DateTime StartDate { get; }
    }

    public interface ISuccessStatisticsDetail
    {
        int Errors { get; }
        int Success { get; }
        DateTime? LastSuccessDate { get; }
        DateTime? LastErrorDate { get; }

        void TrackResult(bool isSuccess);
        void CleanUpErrors();
    }
}
