using System;
using System.Collections.Concurrent;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using NHibernate;
using NHibernate.Linq;

namespace jalneLio.Common.Hibernate
{
    public static class SessionExtensions
    {
        /// <summary>
        /// These fields are per thread and not per session. Every session used on the same thread
        /// shares these switches.
        /// </summary>
        [ThreadStatic] private static bool flushAfterChangeDisabled;
        [ThreadStatic] private static bool logOnAddOrUpdateDisabled;
        [ThreadStatic] private static bool logOnDeleteDisabled;

        public static void SetFlushAfterChangeEnabled(this ISession session, bool enabled)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            // The session is checked only for null and is never used; the switch belongs to the
            // current thread.
            flushAfterChangeDisabled = !enabled;
        }

        public static bool GetFlushChangeEnabled(this ISession session)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            return !flushAfterChangeDisabled;
        }

        public static void SetLogOnAddOrUpdateEnabled(this ISession session, bool enabled)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            logOnAddOrUpdateDisabled = !enabled;
        }

        public static bool GetLogOnAddOrUpdateEnabled(this ISession session)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            return !logOnAddOrUpdateDisabled;
        }

        public static void SetLogOnDeleteEnabled(this ISession session, bool enabled)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            logOnDeleteDisabled = !enabled;
        }

        public static bool GetLogOnDeleteEnabled(this ISession session)
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            return !logOnDeleteDisabled;
        }

        /// <summary>Логирование массовых операций. Использование с using.</summary>
        public static MassOperationsLogger LogMassOperation(this ISession session, Common.Logging.ILog log,
            int entitiesCount, Type entitiesType, MassOperationType operationType) =>
                new MassOperationsLogger(session, log, entitiesCount, entitiesType, operationType);

        /// <summary>
        /// Holds one cached Id for each entity type and is shared by all sessions and threads. An
        /// entry is added only after a row has been found or saved.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Guid> SingletonIds = new ConcurrentDictionary<Type, Guid>();

        /// <summary>
        /// Holds one lock object for each entity type, so different singleton types never block
        /// each other.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, object> SingletonInitLocks =
            new ConcurrentDictionary<Type, object>();

        /// <summary>
        ///     Получить singleton-объект. Использовать можно только если только одна сессия может работать с таблицей TEntity
        ///     и таблица с TEntity содержит только одну запись.
        /// </summary>
        public static TEntity TryGetSingleton<TEntity>(this ISession session) where TEntity : class, IEntity
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            // This fast path returns without locking once the Id is known. If the row has since
            // been deleted, the locked path removes the stale entry and queries the table again.
            if(SingletonIds.TryGetValue(typeof(TEntity), out var id) && id != Guid.Empty)
            {
                var entity = session.Get<TEntity>(id);
                if(entity != null)
                    return entity;
            }

            lock(SingletonInitLocks.GetOrAdd(typeof(TEntity), type => new object()))
            {
                // The lookup is repeated under the lock because another thread may have cached the
                // Id while this one was waiting.
                if(SingletonIds.TryGetValue(typeof(TEntity), out id) && id != Guid.Empty)
                {
                    var entity = session.Get<TEntity>(id);
                    if(entity != null)
                        return entity;
                    SingletonIds.TryRemove(typeof(TEntity), out id);
                }

                // Take(1) means SingleOrDefault never fails on a table with several rows;
                // whichever row comes first is used.
                var result = session.QueryOver<TEntity>().Take(1).SingleOrDefault();
                // An empty table is not cached, so later calls query the table again.
                if(result != null)
                    SingletonIds.TryAdd(typeof(TEntity), result.Id);
                return result;
            }
        }

        /// <summary>
        ///     Получить singleton-объект. Использовать можно только если только одна сессия может работать с таблицей TEntity
        ///     и таблица с TEntity содержит только одну запись.
        /// </summary>
        /// <remarks>Объект будет создан при необходимости. Вызывает Save.</remarks>
        public static TEntity GetOrCreateSingleton<TEntity>(this ISession session) where TEntity : class, IEntity, new()
        {
            return session.GetOrCreateSingleton(() => new TEntity());
        }

        /// <summary>
        ///     Получить singleton-объект. Использовать можно только если только одна сессия может работать с таблицей TEntity
        ///     и таблица с TEntity содержит только одну запись.
        /// </summary>
        /// <remarks>Объект будет создан при необходимости. Вызывает Save.</remarks>
        public static TEntity GetOrCreateSingleton<TEntity>(this ISession session,
            Func<TEntity> newInstanceCreator) where TEntity : class, IEntity
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            if(newInstanceCreator == null) throw new ArgumentNullException(nameof(newInstanceCreator));
            if(SingletonIds.TryGetValue(typeof(TEntity), out var id) && id != Guid.Empty)
            {
                var entity = session.Get<TEntity>(id);
                // A cached Id whose row is gone falls through to the locked path, which removes
                // the stale entry and creates the row again.
                if(entity != null)
                    return entity;
            }

            lock(SingletonInitLocks.GetOrAdd(typeof(TEntity), type => new object()))
            {
                if(SingletonIds.TryGetValue(typeof(TEntity), out id) && id != Guid.Empty)
                {
                    var entity = session.Get<TEntity>(id);
                    if(entity != null)
                        return entity;
                    else
                        SingletonIds.TryRemove(typeof(TEntity), out id);
                }

                // An existing row is reused before a new instance is created, so a cache that was
                // cleared never creates a second row.
                var result = session.QueryOver<TEntity>().Take(1).SingleOrDefault() ?? newInstanceCreator();
                session.Save(result);
                // The flush writes the row immediately, so it is in the database before its Id is
                // cached for other sessions.
                session.Flush();
                // TryAdd leaves an entry already in the dictionary unchanged.
                SingletonIds.TryAdd(typeof(TEntity), result.Id);
                return result;
            }
        }

        /// <summary>
        ///     Получить singleton-объект. Использовать можно только если только одна сессия может работать с таблицей TEntity
        ///     и таблица с TEntity содержит только одну запись.
        ///     Если объект не существует, то бросается исключение
        /// </summary>
        public static TEntity GetSingleton<TEntity>(this ISession session) where TEntity : class, IEntity
        {
            if(session == null) throw new ArgumentNullException(nameof(session));
            var result = session.TryGetSingleton<TEntity>();
            // A missing singleton is treated as a business error and is never created here.
            if(result == null)
                throw new BusinessProcessException("Singleton object of type {0} not found", typeof(TEntity));
            return result;
        }
    }
}
