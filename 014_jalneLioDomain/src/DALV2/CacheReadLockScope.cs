/*
 * Holds a DalCacheLock reader or upgradeable-reader lock and releases it on Dispose. The public
 * constructor acquires the lock synchronously. CreateAsync builds the scope first, then awaits
 * acquisition in CompleteAsync and stores the handle. Timing is logged only for upgradeable locks
 * with logLockTime requested: a start message at construction, the wait time after acquisition,
 * and the hold time after release.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Обертка для <see cref="DalCacheLock"/>, выполняющая освобождение блокировки чтения в конце scope
    /// </summary>
    public class CacheReadLockScope : IDisposable
    {
        /// <summary>
        /// Assigned once the lock is acquired; on the async path this happens only after the
        /// acquisition task completes.
        /// </summary>
        private IDisposable lockHandle;

        private readonly bool isUpgradable;
        private readonly bool logLockTime;
        private readonly string cachedTypeName;

        /// <summary>
        /// Static, so it is shared by all instances and created on first use by a timed upgradeable
        /// scope.
        /// </summary>
        private static ILog logger;

        private const string LogExecutionTimeTemplate = "{message} {executionTime}";

        private readonly long startAtTicks;

        public CacheReadLockScope(DalCacheLock lockObj, bool isUpgradable = false, bool logLockTime = false, string cachedTypeName = null)
            : this(isUpgradable, logLockTime, cachedTypeName)
        {
            lockHandle = !isUpgradable
                ? lockObj.ReaderLock()
                : lockObj.UpgradeableReaderLock();
            LogObtained();
        }

        private CacheReadLockScope(bool isUpgradable, bool logLockTime, string cachedTypeName)
        {
            this.isUpgradable = isUpgradable;
            // For any other combination logLockTime stays false and startAtTicks stays zero, so
            // all timing logs are skipped.
            if (!isUpgradable || !logLockTime)
                return;

            logger ??= DaldeZaLogManager.GetLogger(GetType(), "DALsCache");

            startAtTicks = SystemTime.UtcNow.Ticks;

            this.logLockTime = true;
            this.cachedTypeName = cachedTypeName;
            logger.Debug(cachedTypeName + " DAL: Start getting upgradable read lock.");
        }

        public static Task<CacheReadLockScope> CreateAsync(DalCacheLock lockObj, bool isUpgradable = false, bool logLockTime = false, string cachedTypeName = null)
        {
            var scope = new CacheReadLockScope(isUpgradable, logLockTime, cachedTypeName);
            return !isUpgradable
                ? scope.CompleteAsync(lockObj.ReaderLockAsync())
                : scope.CompleteAsync(lockObj.UpgradeableReaderLockAsync());
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            // The lock is released before logging, so writing the log does not extend how long it
            // is held.
            lockHandle.Dispose();
            if (!isUpgradable || !logLockTime)
                return;

            var timeHold = TimeSpanUtils.GetTimePassedInMilliseconds(startAtTicks, SystemTime.UtcNow.Ticks);
            logger?.Debug(LogExecutionTimeTemplate, $"{cachedTypeName} DAL: Upgradable read lock was held for {timeHold} ms.", timeHold);
        }

        #endregion

        /// <summary>
        /// Generic over the handle type so that both the reader and upgradeable-reader acquisition
        /// tasks can be awaited here.
        /// </summary>
        private async Task<CacheReadLockScope> CompleteAsync<THandle>(Task<THandle> acquisition) where THandle : IDisposable
        {
            lockHandle = await acquisition;
            LogObtained();
            return this;
        }

        private void LogObtained()
        {
            if (!logLockTime)
                return;

            // Measured from construction, so the figure includes the time spent waiting for the
            // lock.
            var timeObtained = TimeSpanUtils.GetTimePassedInMilliseconds(startAtTicks, SystemTime.UtcNow.Ticks);
            logger?.Debug(LogExecutionTimeTemplate, $"{cachedTypeName} DAL: Upgradable read lock obtained in {timeObtained} ms.", timeObtained);
        }
    }
}
