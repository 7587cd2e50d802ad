/*
 * Counts successes and errors for one key and records when each last happened. The counters change
 * through Interlocked, so concurrent TrackResult calls on one instance don't lose increments.
 */
using System;
using System.Threading;
using jalneLio.Common;

namespace jalneLio.Base.Configuration.Statistics
{
    public class SuccessStatisticsDetail : ISuccessStatisticsDetail
    {
        #region Implementation of ISuccessStatisticsDetail

        public int Errors
        {
            get { return errors; }
        }

        public int Success
        {
            get { return success; }
        }

        public DateTime? LastSuccessDate
        {
            get { return lastSuccessDate; }
        }

        public DateTime? LastErrorDate
        {
            get { return lastErrorDate; }
        }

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

        public void CleanUpErrors()
        {
            // Only the error count goes back to zero; Success and both last dates keep their
            // values.
            Interlocked.Exchange(ref errors, 0);
        }

        #endregion

        private DateTime? lastSuccessDate;
        private DateTime? lastErrorDate;
        private int errors;
        private int success;

        public override string ToString()
        {
            // Total is the sum of the two counts, so Success 3 and Errors 2 print Total 5;
            // LastErrorDate is not shown.
            return string.Format("LastSuccessDate = {0}, Success = {1}, Errors = {2}, Total = {3}", LastSuccessDate, success, errors, success + errors);
        }
    }
}
