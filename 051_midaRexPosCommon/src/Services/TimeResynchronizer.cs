/*
 * Refreshes the time synchronizer's stored time difference on a repeating timer. The interval
 * starts at one day and can be changed through the server-state event or TryApplyIntervalChange. A
 * new interval takes effect at once if it has already passed since the last tick; otherwise the
 * timer restarts with it right after the next tick. The timer runs only after Start or after an
 * interval change that restarts it.
 */
using Quarimex.Pos.Domain;
using System;
using System.Timers;
using jalneLio.Common;
using jalneLio.Common.Logging;
using jalneLio.Common.TimeSyncer;

namespace midaRex.Pos.Common.Services
{
    public class TimeResynchronizer : ITimeResynchronizer, IDisposable
    {
        /// <summary>
        /// 600000 ms is ten minutes. Intervals at or below it are rejected.
        /// </summary>
        private const int MinimumResyncIntervalMs = 600000;
        private readonly BaseTimeSynchronizer timeSynchronizer;
        private Timer syncTimer;
        /// <summary>
        /// 86400000 ms is one day. It is used until a valid change arrives.
        /// </summary>
        private int syncIntervalMs = 86400000;
        private readonly ILog log;
        /// <summary>
        /// Set when a new interval must wait for the next tick. The elapsed handler then restarts
        /// the timer with that interval and clears the flag.
        /// </summary>
        private bool restartAfterElapsed = false;
        /// <summary>
        /// Time of the last tick, or of construction. It decides whether a new interval has already
        /// passed.
        /// </summary>
        private DateTime lastElapsedTime;

        public TimeResynchronizer(BaseTimeSynchronizer timeSynchronizer, PosServerState posServerState)
        {
            posServerState.ResyncIntervalInSecondsChanged += ResyncIntervalInSecondsHandler;
            this.log = DaldeZaLogManager.GetLogger(GetType());
            this.timeSynchronizer = timeSynchronizer;
            lastElapsedTime = SystemTime.Now;
            PrepareTimer();
        }

        public void Start()
        {
            syncTimer.Start();
        }

        public void Dispose()
        {
            syncTimer.Elapsed -= SyncTimerOnElapsed;
            syncTimer?.Dispose();
        }
        
        private void SyncTimerOnElapsed(object sender, ElapsedEventArgs e)
        {
            log.Debug("Time diff resynchronization");
            timeSynchronizer.RefreshTimeDiff();
            if (restartAfterElapsed)
            {
                RestartTimer();
                restartAfterElapsed = false;
            }
            lastElapsedTime = SystemTime.Now;
        }

        /// <summary>
        /// Returns true when the new value was not applied, that is zero or not above the minimum.
        /// </summary>
        private bool ResyncIntervalInSecondsHandler(int newValue) => !TryApplyIntervalChange(newValue);

        public bool TryApplyIntervalChange(int resyncIntervalInSeconds)
        {
            if (resyncIntervalInSeconds == 0)
            {
                return false;
            }

            // Example: 1200 seconds becomes 1200000 ms and is accepted. 600 seconds becomes
            // exactly 600000 ms and is rejected, as is any negative value.
            var syncIntervalMsTemp = resyncIntervalInSeconds * 1000;
            if (syncIntervalMsTemp <= MinimumResyncIntervalMs)
            {
                log.Error($"Too small resync interval. Minimum allowed value {MinimumResyncIntervalMs}(ms)");
                return false;
            }

            syncIntervalMs = syncIntervalMsTemp;
            
            var elapsedTime = SystemTime.Now - lastElapsedTime;
            // Example: the last tick was 30 minutes ago. With a new 20-minute interval the timer
            // restarts now. With a 2-hour interval the current cycle finishes, and the elapsed
            // handler restarts the timer with the new interval.
            if (syncIntervalMs <= elapsedTime.TotalMilliseconds)
            {
                restartAfterElapsed = false;
                RestartTimer();
            }
            else
            {
                restartAfterElapsed = true;
            }

            return true;
        }
        
        private void PrepareTimer()
        {
            if (syncTimer == null)
            {
                syncTimer = new Timer
                {
                    AutoReset = true
                };
                syncTimer.Elapsed += SyncTimerOnElapsed;
            }

            // At construction this applies the one-day default, because no change has been applied
            // yet.
            syncTimer.Interval = syncIntervalMs;
        }

        /// <summary>
        /// Stops the timer only if it is running, then sets the interval and starts it. An interval
        /// change can therefore start a timer that Start never started.
        /// </summary>
        private void RestartTimer()
        {
            if (syncTimer.Enabled)
            {
                syncTimer.Stop();
            }
            syncTimer.Interval = syncIntervalMs;
            Start();
        }
    }
}
