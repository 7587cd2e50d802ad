/*
 * Detects jumps in the system clock once a minute and notifies listeners. Each tick compares how
 * far SystemTime.Now moved with the time a Stopwatch measured over the same span. A gap above five
 * seconds counts as a clock change, and every ITimeChanged listener gets OnTimeChanged. Both
 * references are reset after each tick, and the timer starts in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using jalneLio.Common.Logging;

namespace jalneLio.Common.TimeSyncer
{
    /// <summary>
    /// Обсерверит за системным временем и срабатывает в случае его изменения
    /// </summary>
    public class TimeChangesWatcher
    {
        private const int TimerIntervalMs = 60000;
        private const int AllowedTimeDeviationMs = 5000;

        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(TimeChangesWatcher));

        private readonly System.Timers.Timer timer;
        private DateTime previousDateTime;
        private readonly Stopwatch stopwatch;
        private readonly IList<ITimeChanged> timeChangedListeners;

        public TimeChangesWatcher(System.Collections.IEnumerable timeChangedListeners)
        {
            // Every item must be an ITimeChanged, or Cast throws InvalidCastException while ToList
            // builds the list; a null argument gives an empty list.
            this.timeChangedListeners = timeChangedListeners?.Cast<ITimeChanged>().ToList() ?? new List<ITimeChanged>();

            stopwatch = new Stopwatch();
            ResetTime();

            this.timer = new Timer
            {
                AutoReset = true,
                Interval = TimerIntervalMs
            };

            this.timer.Elapsed += TimerElapsed;
            this.timer.Start();
        }

        /// <summary>
        /// Reads the wall clock and restarts the stopwatch together, so both later measure from the
        /// same moment.
        /// </summary>
        private void ResetTime()
        {
            stopwatch.Reset();
            previousDateTime = SystemTime.Now;
            stopwatch.Start();
        }

        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            var currentTime = SystemTime.Now;
            stopwatch.Stop();

            // Example: the stopwatch measured 60,000 ms but the clock moved 70,000 ms, so delta is
            // 10,000, which exceeds 5,000. A clock set back 60 s during the interval gives |0 -
            // 60,000| = 60,000, which also triggers.
            var deltaTimeMs = Math.Abs(Math.Abs((currentTime - previousDateTime).TotalMilliseconds) - stopwatch.ElapsedMilliseconds);
            if (deltaTimeMs > AllowedTimeDeviationMs)
            {
                log.Warn($"System Time on computer is changed. " +
                         $"[{nameof(previousDateTime)}:{previousDateTime:s}|" +
                         $"{nameof(currentTime)}:{currentTime:s}|" +
                         $"deltaMs:{deltaTimeMs}>{AllowedTimeDeviationMs}]");

                foreach (var onTimeChangeSynchronizer in timeChangedListeners)
                {
                    onTimeChangeSynchronizer.OnTimeChanged();
                }
            }
            // Runs whether or not a change was seen, so the next tick measures only its own
            // interval.
            ResetTime();
        }
    }

}
