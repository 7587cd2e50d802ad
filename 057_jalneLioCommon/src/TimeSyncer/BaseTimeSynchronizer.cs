using System;
using System.Timers;
using jalneLio.Common.Logging;

namespace jalneLio.Common.TimeSyncer
{
    /// <summary>
    /// Базовый класс для синхронизации локального времени на сервере с удаленным сервером времени
    /// </summary>
    public class BaseTimeSynchronizer : ITimeChanged, IDisposable
    {
        /// <summary>
        /// While a sync is pending, the timer retries it once a minute.
        /// </summary>
        private const int SyncTimeIntervalMs = 60000;

        private readonly object lockObj = new object();
        private readonly object resyncLock = new object();

        private ILog logLazy;
        private ILog Log => logLazy ?? (logLazy = DaldeZaLogManager.GetLogger(typeof(BaseTimeSynchronizer)));

        /// <summary>
        /// Время, которое возвращают удаленные часы TimeSource
        /// </summary>
        private readonly ITimeSource remoteHostTimeSource;
        /// <summary>
        ///  Текущее локальное время
        /// </summary>
        private readonly ITimeSource localHostTimeSource;

        /// <summary>
        /// Set after the first attempt even when that attempt fails. Later reads then skip the
        /// blocking attempt, and only the timer retries.
        /// </summary>
        private bool syncTimeDiffIsInitialized;
        /// <summary>
        /// Разница в тиках между текущим локальным временем и удаленным: remoteHost-localHost.Ticks
        /// </summary>
        private long? syncTimeDiff;

        private readonly System.Timers.Timer timer;
        private bool stopAfterSuccessfulSync;

        /// <summary>
        /// Флаг необходимости пересинхронизировать время. Например при рассинхрезации часов на локальной машине
        /// </summary>
        private bool resyncFlag;

        /// <summary>
        /// Начать синхронизацию <see cref="BaseTimeSynchronizer"/>
        /// </summary>
        /// <param name="remoteHostTimeSource">Время, которое возвращают удаленные часы TimeSource</param>
        /// <param name="localHostTimeSource">  Текущее локальное время</param>
        public BaseTimeSynchronizer(ITimeSource remoteHostTimeSource, ITimeSource localHostTimeSource)
        {
            this.remoteHostTimeSource = remoteHostTimeSource;
            this.localHostTimeSource = localHostTimeSource;
            this.timer = new Timer
            {
                AutoReset = true,
                Interval = SyncTimeIntervalMs
            };
            timer.Elapsed += TimerElapsed;
        }

        /// <summary>
        /// Начать auto-sync синхронизацию времени с сервером времени
        /// </summary>
        /// <param name="stopAfterSync">остановить таймер авто-синхронизации времени, после того как она завершится</param>
        public void StartTimer(bool stopAfterSync = true)
        {
            if (timer.Enabled)
            {
                Log.Warn("Timer already started");
                return;
            }

            stopAfterSuccessfulSync = stopAfterSync;
            timer.Start();
        }

        /// <summary>
        /// Получить локальное время, приведенное к зоне remote TimeSource
        /// </summary>
        public DateTimeOffset? GetRemoteHostUtcNow()
        {
            EnsureSyncTimeDiffIsInitialized();

            var syncDiff = syncTimeDiff;
            // Null until one sync has succeeded.
            if (!syncDiff.HasValue)
                return null;

            var localTicks = localHostTimeSource.TryGetUtcNowTicks();
            if (!localTicks.HasValue)
                return null;

            // Example: a local clock of 1000 ticks with a stored difference of +250 gives 1250.
            return new DateTimeOffset(localTicks.Value + syncDiff.Value, TimeSpan.Zero);
        }

        /// <summary>
        /// Double-checked. The check outside the lock avoids locking once the difference is known.
        /// The check inside stops a second thread from syncing again after another thread has just
        /// done it. Returns true when a difference is known and no resync is pending.
        /// </summary>
        private bool SyncTimeIfNotSynced()
        {
            if (syncTimeDiff.HasValue && !resyncFlag)
            {
                // Разрыв между локальным временем и remote TimeSource уже определен. Синхронизация не требуется
                return true;
            }

            lock (resyncLock)
            {
                if (syncTimeDiff.HasValue && !resyncFlag)
                {
                    // Разрыв между локальным временем и удаленным источником уже определен. Синхронизация не требуется
                    return true;
                }

                try
                {
                    // Разрыв между локальным временем и TimeSource еще не определен, ... 
                    var remoteHostTime = remoteHostTimeSource.TryGetUtcNowTicks();
                    var localHostMoment = localHostTimeSource.TryGetUtcNowTicks();

                    // The difference is remote minus local, and it is stored only when both
                    // sources answered.
                    long? timesDiff = remoteHostTime.HasValue && localHostMoment.HasValue
                        ? remoteHostTime.Value - localHostMoment.Value
                        : (long?)null;

                    // resyncFlag is cleared only here. After a time change the old difference
                    // stays in use until a new one is measured.
                    if (timesDiff.HasValue)
                    {
                        syncTimeDiff = timesDiff;
                        resyncFlag = false;
                        Log.Debug($"Time sync was successful");
                        return true;
                    }

                    Log.Warn("Could not sync time");
                }
                catch (Exception ex)
                {
                    Log.Warn("Could not sync time", ex);
                }
            }

            return false;
        }

        /// <summary>
        /// A failed sync leaves the timer running. With stopAfterSuccessfulSync set, the timer
        /// stops after the first success.
        /// </summary>
        private void TimerElapsed(object sender, ElapsedEventArgs e)
        {
            if (!SyncTimeIfNotSynced())
                return;

            if (stopAfterSuccessfulSync)
                timer.Stop();
        }

        /// <summary>
        /// The first caller runs one blocking sync attempt. This guarantees that the attempt
        /// happens, not that it succeeds.
        /// </summary>
        private void EnsureSyncTimeDiffIsInitialized()
        {
            if (syncTimeDiffIsInitialized)
                return;

            lock (lockObj)
            {
                if (syncTimeDiffIsInitialized)
                    return;

                SyncTimeIfNotSynced();
                syncTimeDiffIsInitialized = true;
            }
        }

        /// <summary>
        /// Вызываем при изменении системного времени. Иницирует процесс пересинхронизации времени
        /// </summary>
        public void OnTimeChanged()
        {
            // The current difference is kept and only flagged. GetRemoteHostUtcNow keeps returning
            // values until the resync succeeds.
            Log.Warn("syncTimeDiff is reset.");

            // помечаем, что время нужно пересинхронизировать
            lock (resyncLock)
            {
                resyncFlag = true;
            }
        }

        /// <summary>
        /// Flags a resync and starts the timer. If the timer is already running, it logs a warning,
        /// and the stopAfterSync choice made earlier stays in effect.
        /// </summary>
        public void RefreshTimeDiff()
        {
            OnTimeChanged();
            StartTimer(true);
        }

        public void Dispose()
        {
            timer?.Dispose();
        }
    }
}
