/*
 * Static helpers around NHibernate sessions and queries, several of them emitting SQL Server
 * T-SQL. They cover reading result rows, building criteria, resolving mapped table and column
 * names, bulk and child-row inserts, application and table locks, get-or-create with a retry on
 * duplicate keys, id-set filtering that switches to a temp table for large sets, and batched
 * updates. Two process-wide caches keyed by Type hold resolved table names and unwrapped proxy
 * types, and nothing here clears them. The bulk wrapper toggles the thread-static flags kept in
 * SessionExtensions.
 */
using System;
using System.Reflection;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Linq.Expressions;
using NHibernate.Cfg;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;
using jalneLio.Common.Logging;
using jalneLio.Common.Hibernate.Helpers;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using Brarovo.Framework.Data;
using jalneLio.Common.Domain.DAL;
using NHibernate.Proxy;
using Spring.Aop.Framework;

namespace jalneLio.Common.Hibernate
{
    public static class HibernateUtil
    {
        /// <summary>
        /// Shared by all sessions and session factories: once a table name is cached for a type, it
        /// is returned for that type from then on.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, string> TableNamesCache = new ConcurrentDictionary<Type, string>();

        /// <summary>
        /// Maps a runtime type to the mapped entity type: proxy types map to their base type, all
        /// others to themselves.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, Type> HibernateTypesToReal = new ConcurrentDictionary<Type, Type>();
        
        /// <summary>
        /// Wraps each value in single quotes and joins them, e.g. [1, 2] with the default delimiter
        /// gives '1','2', and an empty sequence gives an empty string. Values go in through their
        /// ToString form as they are.
        /// </summary>
        public static string GetSplittedSequence<T>(IEnumerable<T> values, string delimiter = ",")
        {
            var result = new StringBuilder();
            var firstMember = true;
            foreach (var value in values)
            {
                if (!firstMember)
                {
                    result.Append(delimiter);
                }
                result.Append("'").Append(value).Append("'");

                firstMember = false;
            }
            return result.ToString();
        }

        public static ICriterion GetDeletionCriterion(string alias, bool deleted)
        {
            return GetBoolCriterion(alias, "IsDeleted", deleted);
        }

        /// <summary>
        /// For false the criterion also matches NULL, so GetDeletionCriterion("e", false) yields
        /// e.IsDeleted = false OR e.IsDeleted IS NULL, while true yields only e.IsDeleted = true.
        /// </summary>
        private static ICriterion GetBoolCriterion(string alias, string property, bool flag)
        {
            var fullPropertyName = GetProperty(alias, property);
            ICriterion criterion = Restrictions.Eq(fullPropertyName, flag);
            if (!flag)
            {
                criterion = Restrictions.Or(Restrictions.IsNull(fullPropertyName), criterion);
            }

            return criterion;
        }

        internal static string GetProperty(string alias, string prop)
        {
            // A null alias leaves the property unqualified, e.g. (null, "IsDeleted") gives
            // IsDeleted and ("e", "IsDeleted") gives e.IsDeleted.
            return alias == null ? prop : alias + "." + prop;
        }

        /// <summary>
        /// Returns default(T) for a null cell, else casts directly; a boxed value type must match T
        /// exactly, so a boxed long read as int throws InvalidCastException.
        /// </summary>
        public static T Get<T>(this object[] row, int index)
        {
            var src = row[index];
            if (src == null)
            {
                return default(T);
            }
            return (T) src;
        }
        
        /// <summary>
        /// Same null-to-default and direct-cast rule as the array overload, looked up by column
        /// alias.
        /// </summary>
        public static T Get<T>(this IDictionary row, string alias)
        {
            var src = row[alias];
            if (src == null)
            {
                return default(T);
            }
            return (T) src;
        }

        /// <summary>
        /// An int counts as true when positive, e.g. 1 gives true and 0 gives false. Null gives
        /// false, and anything else must be a boxed bool or the cast throws.
        /// </summary>
        public static bool GetBool(IDictionary row, string alias)
        {
            var src = row[alias];
            if (src is int) //Oracle returns 0 or 1 as bool value
            {
                var number = (int) src;
                return number > 0;
            }
            return (bool) (src ?? false);
        }

        /// <summary>
        /// Unwraps proxy types before asking the factory for the entity name, then reads the
        /// persister's root table name and caches it under the type as passed. Throws
        /// ArgumentException when the type is not mapped or has no persister.
        /// </summary>
        public static string GetTableNameForType(ISession session, Type type)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            string tableName;
            if (TableNamesCache.TryGetValue(type, out tableName))
            {
                return tableName;
            }

            var sessionFactoryImpl = (NHibernate.Engine.ISessionFactoryImplementor)session.SessionFactory;
            string entityName = sessionFactoryImpl.TryGetGuessEntityName(GetType(type));
            if (string.IsNullOrEmpty(entityName))
            {
                throw new ArgumentException(string.Format("'{0}' not mapped.", type.Name));
            }

            var entityPersister = sessionFactoryImpl.TryGetEntityPersister(entityName);
            if (entityPersister == null)
            {
                throw new ArgumentException(string.Format("Can not find persister for {0}", entityName));
            }

            return TableNamesCache[type] = ((NHibernate.Persister.Entity.ILockable)entityPersister).RootTableName;
        }

        /// <summary>
        /// Uses the object's runtime type, so an NHibernate or Spring AOP proxy resolves to the
        /// class it derives from.
        /// </summary>
        public static Type GetType(object entity)
        {
            return GetType(entity.GetType());
        }

        private static Type GetType(Type type)
        {
            // Goes up one level only, taking the base type of a proxy as the real type; the answer
            // is cached per type.
            return HibernateTypesToReal.GetOrAdd(type, t => (AopUtils.IsAopProxyType(t) || IsHibernateProxy(t)) ? type.BaseType : t);
        }

        private static bool IsHibernateProxy(Type type)
        {
            return typeof(INHibernateProxy).IsAssignableFrom(type);
        }

        /// <summary>
        /// Persistent list that makes the collection persister treat every element as new. For
        /// elements with a Guid Id, that Id is used as the row identifier.
        /// </summary>
        private sealed class StatatelessPersistentListForInsert<T> : NHibernate.Collection.Generic.PersistentGenericList<T>
        {
            public StatatelessPersistentListForInsert(NHibernate.Engine.ISessionImplementor session, IList<T> list)
                : base(session, list)
            {
            }

            public override bool NeedsInserting(object entry, int i, NHibernate.Type.IType elemType)
            {
                return true;
            }

            public override object GetIdentifier(object entry, int i)
            {
                var baseEntity = entry as IWithId<Guid>;
                return baseEntity == null ? base.GetIdentifier(entry, i) : baseEntity.Id;
            }
        }

        /// <summary>
        /// Writes rows for childItems as the collection named collectionFieldName on ownerType,
        /// owned by ownerId, without loading the owner. The role name is the owner's full type name
        /// qualified by the field, e.g. Ns.Order with Lines gives Ns.Order.Lines.
        /// </summary>
        public static void InsertChildItems<T>(this IStatelessSession session, Type ownerType, Guid ownerId, string collectionFieldName, IList<T> childItems)
        {
            var sessionImpl = session.GetSessionImplementation();
            var sfi = sessionImpl.Factory;

            var roleName = NHibernate.Util.StringHelper.Qualify(ownerType.FullName, collectionFieldName);
            var persister = sfi.GetCollectionPersister(roleName);

            var list = new StatatelessPersistentListForInsert<T>(sessionImpl, childItems);
            persister.InsertRows(list, ownerId, sessionImpl);
        }

        /// <summary>
        /// existingIds comes from the caller: an item whose Id is in it is updated and any other
        /// item is inserted, with no database check.
        /// </summary>
        public static void InsertOrUpdate<T>(this IStatelessSession session, ICollection<Guid> existingIds, T item)
                where T: BaseEntity
        {
            if (existingIds.Contains(item.Id))
            {
                session.Update(item);
            }
            else
            {
                session.Insert(item);
            }
        }

        /// <summary>
        /// Each name is upper-cased, so names that differ only in case take the same lock, and
        /// single quotes are doubled before the name goes into the literal.
        /// </summary>
        private static void AppendLockQuery(StringBuilder sb, string uniqueResourceName)
        {
            sb.AppendLine(string.Format("EXEC sp_getapplock @Resource = '{0}', @LockMode = 'Exclusive';",
                EscapeSqlString(uniqueResourceName.ToUpperInvariant())));
        }

        private static string EscapeSqlString(string sqlString)
        {
            return sqlString.Replace("'", "''");
        }

        /// <summary>
        /// Turns off flush-after-change and log-on-add-or-update while alive. Dispose flushes once
        /// and sets both flags back to enabled, whatever they were before. The flags are
        /// thread-static, so they affect every session on the creating thread, and Dispose resets
        /// only the flags of the thread it runs on.
        /// </summary>
        private sealed class BulkOperationWrapper : IDisposable
        {
            private readonly ISession session;

            public BulkOperationWrapper(ISession session)
            {
                this.session = session;
                session.SetFlushAfterChangeEnabled(false);
                session.SetLogOnAddOrUpdateEnabled(false);
            }

            public void Dispose()
            {
                session.Flush();
                session.SetFlushAfterChangeEnabled(true);
                session.SetLogOnAddOrUpdateEnabled(true);
            }
        }
        
        public static void Lock(this ISession session, params string[] uniqueResourceNames)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            var sqlBuilder = new StringBuilder();
            foreach (var resourceName in uniqueResourceNames)
            {
                if (!string.IsNullOrEmpty(resourceName))
                {
                    AppendLockQuery(sqlBuilder, resourceName);
                }
            }
            if (sqlBuilder.Length == 0)
            {
                DaldeZaLogManager.GetLogger(typeof(HibernateUtil)).Debug("SpGetAppLockImpl called with empty params");
                return;
            }
            session.CreateSQLQuery(sqlBuilder.ToString()).ExecuteUpdate();
        }

        public static void LockTable(this ISession session, string tableName)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            if (tableName == null)
            {
                throw new ArgumentNullException(nameof(tableName));
            }

            // TABLOCKX takes an exclusive table lock and HOLDLOCK keeps it until the transaction
            // ends; the selected row itself is not used.
            session.CreateSQLQuery($"select TOP(1) 1 from {tableName} with (TABLOCKX, HOLDLOCK)").ExecuteUpdate();
        }

        /// <summary>
        /// Runs getter and, if it returns null, adder. When either fails with a unique-key
        /// violation, the session is cleared and getter runs again, and its result is returned if
        /// found. If it still finds nothing, the original exception is rethrown, and any other
        /// ADOException is rethrown at once.
        /// </summary>
        public static TEntity GetOrCreateWithRetry<TEntity>(ISession session, 
            Func<ISession, TEntity> getter,
            Func<ISession, TEntity> adder) 
             where TEntity : class
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }
            if (getter == null)
            {
                throw new ArgumentNullException(nameof(getter));
            }
            if (adder == null)
            {
                throw new ArgumentNullException(nameof(adder));
            }

            try
            {
                var result = getter(session);
                if (result == null)
                {
                    result = adder(session);
                }
                return result;
            }
            catch (ADOException adoException)
            {
                if (!IsUniqueConstraintViolation(adoException))
                {
                    throw;
                }
                // Clear discards the failed insert together with every other pending change in
                // this session, so the second getter reads the database state.
                session.Clear();
                var existing = getter(session);
                if (existing != null)
                {
                    return existing;
                }
                throw;
            }
        }

        private static bool IsUniqueConstraintViolation(Exception adoException)
        {
            // Only a SqlException directly inside the ADOException is checked; errors 2627 and
            // 2601 count as unique violations, and any other error or wrapping does not.
            var sqlException = adoException.InnerException as SqlException;
            return (sqlException != null) && (sqlException.Number == 2627 || sqlException.Number == 2601);
        }

        [Obsolete("use nameof() instead")]
        public static string GetMemberName<T, TValue>(Expression<Func<T, TValue>> memberAccess)
        {
            // The body must be a plain member access such as x => x.Name; anything else, including
            // a conversion node, throws InvalidCastException.
            return ((MemberExpression)memberAccess.Body).Member.Name;
        }

        /// <summary>
        /// Maps property names to their first column, starting with the identifier and its first
        /// key column. It reads the persister's non-public subclassPropertyColumnNames field by
        /// reflection, in that dictionary's enumeration order. It skips properties with no columns
        /// and stops at the first property whose first column is the key column.
        /// </summary>
        public static Dictionary<string, string> GetPropertyAndColumnNames(this ISessionFactory sessionFactory, Type entityType)
        {
            var metadata = sessionFactory.GetClassMetadata(entityType.ToString());
            var metadataEntityPersister = (NHibernate.Persister.Entity.AbstractEntityPersister) metadata;

            var result = new Dictionary<string, string>();

            var key = metadata.IdentifierPropertyName;
            // zero must be the identity column name
            var keyColumn = metadataEntityPersister.KeyColumnNames[0];
            result.Add(key, keyColumn);

            var subclassPropertyColumnNames = (Dictionary<string, string[]>)typeof(NHibernate.Persister.Entity.AbstractEntityPersister).GetField("subclassPropertyColumnNames", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(metadataEntityPersister);
            foreach (var pair in subclassPropertyColumnNames)
            {
                if (pair.Value.Length == 0)
                {
                    continue;
                }
                if (pair.Value[0] == keyColumn)
                {
                    break;
                }
                result.Add(pair.Key, pair.Value[0]);
            }
            return result;
        }

        /// <summary>
        /// Empty ids return an empty list without a query. Fewer than 2000 ids go into an IN
        /// restriction on referenceProperty, e.g. 1999 ids give one IN list. With 2000 or more, the
        /// ids are copied into a TempTableWrapper and matched by an exists subquery comparing its
        /// id column with columnName on the root alias this_, so columnName must be a column of the
        /// root table. The query runs inside the using, before the wrapper is disposed.
        /// </summary>
        public static IList<TResult> GetEntitiesByIdSet<TSource, TKey, TResult>(this IQueryOver<TSource, TSource> query, ISession session,
            ISet<TKey> ids, Expression<Func<TSource, object>> referenceProperty, string columnName,
            params IProjection[] projections) where TSource : class
        {
            if (ids.Count == 0)
            {
                return new List<TResult>();
            }
            if (ids.Count < 2000)
            {
                return query
                    .Where(Restrictions.On(referenceProperty).IsIn(ids.ToArray()))
                    .ApplyProjections<TSource, TResult>(projections)
                    .List<TResult>();
            }
            using (var wrapper = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof(TSource)), new HashSet<TKey>(ids)))
            {
                return query
                    .Where(NHibernate.Criterion.Expression.Sql(string.Format("exists (SELECT 1 FROM {0} t WHERE t.id = this_.{1})", wrapper.TableName, columnName)))
                    .ApplyProjections<TSource, TResult>(projections)
                    .List<TResult>();
            }
        }

        /// <summary>
        /// Projects the constant 1 and takes one row; SingleOrDefault&lt;int&gt; gives 0 when
        /// nothing matches, so the comparison yields false.
        /// </summary>
        public static bool AtLeastOneExists<TSource>(this IQueryOver<TSource, TSource> query) where TSource : class
        {
            return query
                .Select(e => 1)
                .Take(1)
                .SingleOrDefault<int>() == 1;
        }

        /// <summary>
        /// Binds the detached query to the session, then uses the overload above.
        /// </summary>
        public static bool AtLeastOneExists<TSource>(this QueryOver<TSource, TSource> query, ISession session) where TSource : class
        {
            return query
                .GetExecutableQueryOver(session)
                .AtLeastOneExists();
        }

        /// <summary>
        /// Guid-keyed shortcut to the general overload.
        /// </summary>
        public static IList<TResult> GetEntitiesByIdSet<TSource, TResult>(this IQueryOver<TSource, TSource> query, ISession session,
            ISet<Guid> ids, Expression<Func<TSource, object>> referenceProperty, string columnName, params IProjection[] projections) where TSource : class
        {
            return GetEntitiesByIdSet<TSource, Guid, TResult>(query, session, ids, referenceProperty, columnName, projections);
        }

        /// <summary>
        /// With no projections, rows come back as TSource entities.
        /// </summary>
        public static IList<TSource> GetEntitiesByIdSet<TSource, TKey>(this IQueryOver<TSource, TSource> query, ISession session,
            ISet<TKey> ids, Expression<Func<TSource, object>> referenceProperty, string columnName) where TSource : class
        {
            return GetEntitiesByIdSet<TSource, TKey, TSource>(query, session, ids, referenceProperty, columnName, Array.Empty<IProjection>());
        }

        /// <summary>
        /// Dispose the returned object, e.g. in a using block, to flush and turn both flags back
        /// on.
        /// </summary>
        public static IDisposable GetBulkWrapper(this ISession session)
        {
            return new BulkOperationWrapper(session);
        }

        /// <summary>
        /// Null or empty projections leave the query untouched, so whole entities come back. With
        /// projections, a value-type TResult receives the raw projected value, while a reference
        /// TResult is filled by AliasToBean, which needs each projection alias to match a TResult
        /// property.
        /// </summary>
        private static IQueryOver<TSource, TSource> ApplyProjections<TSource, TResult>(this IQueryOver<TSource, TSource> query, params IProjection[] projections)
            where TSource : class
        {
            if (projections == null)
            {
                return query;
            }
            if (projections.Any())
            {
                query = query.Select(projections);
                return typeof (TResult).IsValueType 
                    ? query
                    : query.TransformUsing(Transformers.AliasToBean<TResult>());
            }
            return query;
        }

        /// <summary>
        /// Runs sql again and again, each run in its own transaction through CallTransacted with
        /// batchSize bound, until a run affects fewer rows than batchSize, then returns the total.
        /// E.g. batchSize 1000 with runs of 1000, 1000 and 300 gives three runs and a total of
        /// 2300. The loop ends only on a short run, so sql has to limit each run by the bound
        /// batchSize.
        /// </summary>
        public static int ExecuteUpdateByParts(
            this ISessionManager sessionManager,
            string sql,
            int batchSize,
            Action<int> reportProgress = null,
            int? reportStep = null)
        {
            // A null reportStep passes this check, because the lifted comparison with null is
            // false.
            if (reportStep < 1)
            {
                throw new ArgumentException("Report step should be null or greater then zero.", nameof(reportStep));
            }

            int updatedRecordsBatch;
            var updatedRecordsTotal = 0;
            do
            {
                updatedRecordsBatch = sessionManager.CallTransacted(session => session.CreateSQLQuery(sql).SetInt32("batchSize", batchSize).ExecuteUpdate());
                updatedRecordsTotal += updatedRecordsBatch;
                
                // Progress is reported only when the running total is an exact multiple of
                // reportStep: with step 1000 and the runs above, it fires at 1000 and 2000 but not
                // at 2300.
                if (reportProgress != null && reportStep != null && updatedRecordsTotal % reportStep == 0)
                {
                    reportProgress(updatedRecordsTotal);
                }
            }
            while (updatedRecordsBatch == batchSize);

            return updatedRecordsTotal;
        }
    }
}
