/*
 * Provides generic data access for entities keyed by TKey, and Repository<T> fixes that key to
 * Guid. Every method works on a session the caller passes in and opens no transaction of its own,
 * so it belongs inside work such as HibernateSessionManager.CallTransacted. Add, Update and Remove
 * hand the entity to the session and flush at once only when the session's flush-change setting is
 * on. Logging of adds and updates also follows a session setting. For a missing entity, GetById
 * throws DataAccessException, while TryGetById returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Hibernate.DAL
{
    public class Repository<T> : Repository<T, Guid>, IRepository<T>
        where T : class, IEntity
    {
    }

    public class Repository<T, TKey> : IRepository<T, TKey>
        where T : class, IEntity<TKey>
        where TKey : struct
    {
        public Repository()
        {
            Log = DaldeZaLogManager.GetLogger(GetType());
        }

        public TSubClass Add<TSubClass>(ISession session, TSubClass entity)
            where TSubClass : T
        {
            if (session == null)
                throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
            {
                Log.DebugFormat("Entity {0} add requested.", entity);
            }

            // Called before Save, so any id it assigns is in place when NHibernate saves the
            // entity.
            entity.GenerateIdIfEmpty();
            SaveEntity(session, entity);

            // The same instance is returned, typed as the caller's subclass.
            return entity;
        }

        public void Update(ISession session, T entity)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            if (session.GetLogOnAddOrUpdateEnabled())
            {
                Log.DebugFormat("Entity {0} update requested.", entity);
            }

            UpdateEntity(session, entity);
        }

        protected virtual void UpdateEntity(ISession session, T entity)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            session.Update(entity);

            if (session.GetFlushChangeEnabled())
            {
                session.Flush();
            }

            if (session.GetLogOnAddOrUpdateEnabled())
            {
                Log.DebugFormat("Updated {0} with id {1}: {2}",
                                    entity.GetType().Name,
                                    entity.Id,
                                    entity);
            }
        }

        protected virtual void SaveEntity(ISession session, T entity)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            session.Save(entity);
            // OnCreated runs after Save and before any flush, so the entity is already registered
            // in the session when it is called.
            entity.OnCreated(session);

            if (session.GetFlushChangeEnabled())
            {
                session.Flush();
            }

            if (session.GetLogOnAddOrUpdateEnabled())
            {
                Log.DebugFormat("Saved {0} with id {1}: {2}",
                                    entity.GetType().Name,
                                    entity.Id,
                                    entity);
            }
        }

        public virtual void Remove(ISession session, T entity)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            Log.DebugFormat("Repository for {0} requested to remove entity {1} in current session.", typeof(T).Name, entity);

            session.Delete(entity);

            if (session.GetFlushChangeEnabled())
            {
                session.Flush();
            }
        }

        public T GetById(ISession session, TKey id)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            var entity = session.Get<T>(id);

            ValidateEntityFound(entity, "{0} with id {1} not found", null, typeof(T), id);

            return entity;
        }

        public T TryGetById(ISession session, TKey id)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            return session.Get<T>(id);
        }

        public bool Exists(ISession session, Type entityType, TKey id)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            // The table name comes from the mapping of entityType rather than T, so this can test
            // any mapped type; the query returns 1 when the row exists and 0 otherwise.
            string strExecute = $"if exists (select 1 from {HibernateUtil.GetTableNameForType(session, entityType)} where id=:id) select 1 else select 0";
            var query = session.CreateSQLQuery(strExecute);
            query.SetParameter("id", id);
            return query.UniqueResult<int>() == 1;
        }

        public bool Exists(ISession session, TKey id)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            return session.QueryOver<T>().Where(Restrictions.Eq(IdProperty, id)).AtLeastOneExists();
        }

        public virtual HashSet<T> GetByIds(ISession session, IEnumerable<TKey> ids, bool includeDeleted)
        {
            // Duplicate ids collapse in the HashSet before querying; a null ids throws from the
            // HashSet constructor before the other overload's null check is reached.
            return new HashSet<T>(GetByIds(session, new HashSet<TKey>(ids), includeDeleted));
        }

        public virtual IList<T> GetByIds(ISession session, HashSet<TKey> ids, bool includeDeleted)
        {
            if (session == null)
                throw new ArgumentNullException("session");
            if (ids == null)
                throw new ArgumentNullException("ids");

            Log.DebugFormat("Entities {0} requested by ids.", typeof(T));
            // An empty set returns an empty list without querying the database.
            if (ids.Count == 0)
            {
                return new List<T>();
            }

            var query = session.QueryOver<T>();
            // Logically deleted rows are filtered out only when T implements ILogicallyDeletable
            // and the caller did not ask for them.
            if (entityImplementsIDeletable && !includeDeleted)
            {
                query = query.Where(HibernateUtil.GetDeletionCriterion());
            }

            return query.GetEntitiesByIdSet(session, ids, t => t.Id);
        }

        public ICollection<T> GetAll(ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            return session.QueryOver<T>().List();
        }

        protected static string EscapeLike(string text)
        {
            // Backslash is escaped first, so the backslashes added for the other characters are
            // not doubled; "50%_a" becomes "50\%\_a". Null input returns null, and surrounding
            // white space is trimmed after escaping.
            return text?
                .Replace("\\", "\\\\")
                .Replace("%", "\\%")
                .Replace("[", "\\[")
                .Replace("]", "\\]")
                .Replace("_", "\\_")
                .Trim();
        }

        public T GetByIdWithLock(ISession session, TKey id)
        {
            // One lock name per entity type and id: for an entity type Order and id 5 the name is
            // "Order_5".
            string lockName = typeof(T).Name + "_" + id;
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            HibernateUtil.Lock(session, lockName);

            // Only the wait for the lock is timed; the load below is not.
            long elapsed = stopwatch.ElapsedMilliseconds;
            var result = GetById(session, id);
            // Refresh reloads the row after the lock is held, so state the session loaded earlier
            // is replaced by the current values.
            session.Refresh(result);
            if (elapsed > 200)
            {
                Log.WarnFormat("SLOW: Aquiring lock for {0} takes {1} ms", lockName, elapsed);
            }
            return result;
        }

        /// <summary>
        /// Static per closed generic type, so each entity type gets one Id projection.
        /// </summary>
        protected static readonly IProjection IdProperty =
            Projections.Property<T>(e => e.Id);

        protected static readonly IProjection RevisionProperty = 
            Projections.Property<IRevisionEntity>(e => e.Revision);

        public int GetCount(ISession session)
        {
            if (session == null)
                throw new ArgumentNullException("session");

            return session.QueryOver<T>().RowCount();
        }

        protected readonly ILog Log;

        /// <summary>
        /// Computed once per repository from T.
        /// </summary>
        private readonly bool entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));
        /// <summary>
        /// Returns the entity unchanged when it is present. A null entity throws
        /// DataAccessException, whose messages are built from the formats and p; GetById passes a
        /// null front message.
        /// </summary>
        public static TEntity ValidateEntityFound<TEntity>(TEntity entity, string errorMessage, string frontMessage, params object[] p)
            where TEntity : class, IEntity<TKey>
        {
            if (entity == null)
                throw new DataAccessException(Util.GetMessage(errorMessage, p), Util.GetMessage(frontMessage, p));

            return entity;
        }
    }
}
