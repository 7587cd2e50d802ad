/*
 * Keeps two per-thread switches, for flush-after-change and for logging on add or update, and
 * fetches or creates one-row singleton entities with a cached id per entity type. The switches are
 * thread-static rather than stored on the session: the session argument is only null-checked, and
 * a setting applies to every session on the calling thread. The singleton methods first try the
 * cached id with session.Get. Then, under a per-type lock, they recheck, drop a stale id, read the
 * first row and cache its id; GetOrCreateSingleton also saves and flushes a new instance when no
 * row exists.
 */
using System;
using System.Collections.Concurrent;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using NHibernate;

namespace jalneLio.Common.Hibernate
{
    public static class SessionExtensions
    {
        /// <summary>
        /// Stored inverted so that the default false means enabled on every new thread.
        /// </summary>
        [ThreadStatic]
        private static bool flushAfterChangeDisabled;

        [ThreadStatic]
        private static bool logOnAddOrUpdateDisabled;

        public static void SetFlushAfterChangeEnabled(this ISession session, bool enabled)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            flushAfterChangeDisabled = !enabled;
        }

        public static bool GetFlushChangeEnabled(this ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            return !flushAfterChangeDisabled;
        }

        public static void SetLogOnAddOrUpdateEnabled(this ISession session, bool enabled)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            logOnAddOrUpdateDisabled = !enabled;
        }

        public static bool GetLogOnAddOrUpdateEnabled(this ISession session)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            return !logOnAddOrUpdateDisabled;
        }

        /// <summary>
        /// Shared by all sessions in the process; an id stays cached until its row no longer loads.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Guid> SingletonIds = new ConcurrentDictionary<Type, Guid>();
        /// <summary>
        /// One lock object per entity type, so different singleton types never block each other;
        /// TryGetSingleton and GetOrCreateSingleton share the same object for a type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> SingletonInitLocks = new ConcurrentDictionary<Type, object>();

        /// <summary>
        /// Returns null when no row exists; a cached id whose row was deleted is dropped and the
        /// table is looked up again.
        /// </summary>
        public static TEntity TryGetSingleton<TEntity>(this ISession session) where TEntity : class, IEntity
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            Guid singletonId;
            // Fast path without the lock: a cached id whose row still loads is returned directly.
            if (SingletonIds.TryGetValue(typeof(TEntity), out singletonId) && singletonId != Guid.Empty)
            {
                var cached = session.Get<TEntity>(singletonId);
                if (cached != null)
                {
                    return cached;
                }
            }

            lock (SingletonInitLocks.GetOrAdd(typeof(TEntity), type => new object()))
            {
                // Rechecked under the lock, since another thread may have cached the id in the
                // meantime.
                if (SingletonIds.TryGetValue(typeof(TEntity), out singletonId) && singletonId != Guid.Empty)
                {
                    var cached = session.Get<TEntity>(singletonId);
                    if (cached != null)
                    {
                        return cached;
                    }
                    SingletonIds.TryRemove(typeof(TEntity), out singletonId);
                }

                // Take(1) reads whichever row comes first; nothing is cached when the table is
                // empty.
                var entity = session.QueryOver<TEntity>().Take(1).SingleOrDefault();
                if (entity != null)
                {
                    SingletonIds.TryAdd(typeof(TEntity), entity.Id);
                }

                return entity;
            }
        }

        public static TEntity GetOrCreateSingleton<TEntity>(this ISession session) 
            where TEntity : class, IEntity, new()
        {
            return session.GetOrCreateSingleton(() => new TEntity());
        }

        public static TEntity GetOrCreateSingleton<TEntity>(this ISession session, Func<TEntity> newInstanceCreator) 
            where TEntity : class, IEntity
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            if (newInstanceCreator == null)
            {
                throw new ArgumentNullException(nameof(newInstanceCreator));
            }
            Guid singletonId;
            if (SingletonIds.TryGetValue(typeof(TEntity), out singletonId) && singletonId != Guid.Empty)
            {
                var entity = session.Get<TEntity>(singletonId);
                if (entity != null)
                {
                    return entity;
                }
            }

            lock (SingletonInitLocks.GetOrAdd(typeof(TEntity), type => new object()))
            {
                if (SingletonIds.TryGetValue(typeof(TEntity), out singletonId) && singletonId != Guid.Empty)
                {
                    var entity = session.Get<TEntity>(singletonId);
                    if (entity != null)
                    {
                        return entity;
                    }
                    SingletonIds.TryRemove(typeof (TEntity), out singletonId);
                }

                var singleton = session.QueryOver<TEntity>().Take(1).SingleOrDefault();
                if (singleton == null)
                {
                    singleton = newInstanceCreator();
                    session.Save(singleton);
                    // Flush issues the insert now, before the new Id is cached and returned.
                    session.Flush();
                }
                // The id is cached whether the row was found or just created, so later calls take
                // the fast path.
                SingletonIds.TryAdd(typeof(TEntity), singleton.Id);

                return singleton;
            }
        }

        /// <summary>
        /// Never creates a row: when TryGetSingleton finds none, it throws BusinessProcessException
        /// naming the type.
        /// </summary>
        public static TEntity GetSingleton<TEntity>(this ISession session) 
            where TEntity : class, IEntity
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            var singleton = session.TryGetSingleton<TEntity>();
            if (singleton == null)
            {
                throw new BusinessProcessException("Singleton object of type {0} not found", typeof(TEntity));
            }
            return singleton;
        }
    }
}
