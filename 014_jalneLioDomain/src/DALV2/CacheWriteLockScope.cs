using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// Note that you must use the appropriate <code>IDAL</code> instance to enter and exit cache write mode.
    /// Using a mismatching instance might cause unexpected behavior.
    /// </summary>
    public class CacheWriteLockScope<TBase, TCached> : IDisposable
        where TBase : class, IEntity
        where TCached : CachedEntity<TBase>
    {
        /// <summary>
        /// Disposed in Dispose before the hold time is logged, so the logged time also covers the
        /// release.
        /// </summary>
        private readonly IDisposable lockHandle;

        private readonly bool logLockTime;
        private readonly long startAtTicks;

        private static ILog logger;

        private const string LogExecutionTimeTemplate = "{message} {executionTime}";

        /// <summary>
        /// Always true here; derived scopes may override it to report whether a reload is needed.
        /// </summary>
        public virtual bool? UpdateRequired => true;

        public CacheWriteLockScope(IDisposable lockHandle,
            bool logLockTime = false,
            long startAtTicks = 0)
        {
            this.lockHandle = lockHandle;
            // When timing is off, startAtTicks is ignored and stays zero.
            if (logLockTime)
            {
                this.logLockTime = true;
                this.startAtTicks = startAtTicks;
            }
        }

        /// <summary>
        /// Builds dictionary of updated entities.<br></br>
        /// If the dictionary is <code>null</code>, the cache will be fully reindexed.
        /// </summary>
        [Pure]
        public virtual (
            IDictionary<Guid, TCached> entities,
            bool updateIsFull
            )
                GetUpdatedEntities(
                    [NotNull] IReadonlyRepository<TBase> repository,
                    [NotNull] ISession session)
        {
            // Loads every row of TBase, so the returned dictionary always covers the whole table.
            var query = session.QueryOver<TBase>();
            DALs.ApplyCachedEntityJoins<TBase>(query);

            var cachedEntities = query
                .Select(DALs.GetCachedEntityProjection(typeof(TCached)))
                .TransformUsing(Transformers.AliasToBean<TCached>())
                .ReadOnly()
                .List<TCached>();

            // ToDictionary throws on duplicate ids, so the joins must not return one entity on
            // several rows.
            IDictionary<Guid, TCached> result =
                cachedEntities.ToDictionary(
                    e => e.Id,
                    be => be);

            // The second value is always true, marking the result as the full table, so the cache
            // is cleared before it is applied.
            return (result, true);
        }

        public void Dispose()
        {
            lockHandle.Dispose();
            if (logLockTime)
            {
                var timePassed = TimeSpanUtils.GetTimePassedInMilliseconds(startAtTicks, SystemTime.UtcNow.Ticks);
                // The logger is created lazily on first timed dispose and shared by all instances
                // of this closed generic type.
                logger ??= DaldeZaLogManager.GetLogger(GetType(), "DALsCache");
                logger.Debug(LogExecutionTimeTemplate, $"{typeof(TCached).Name} DAL: Write lock was held for {timePassed} ms.", timePassed);
            }
        }
    }
}
