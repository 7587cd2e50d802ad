/*
 * Contract for one key's success and error counters and the times of the latest success and error.
 */
using System;

namespace jalneLio.Base.Configuration.Statistics
{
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
