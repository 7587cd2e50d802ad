using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using daldeZa.Common.Extensions;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using jalneLio.Common.Logging;
using NHibernate;
using NHibernate.Collection.Generic;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Engine;
using NHibernate.Metadata;
using NHibernate.Persister.Collection;
using NHibernate.Persister.Entity;
using NHibernate.Proxy;
using NHibernate.Transform;
using NHibernate.Type;
using Brarovo.Framework.Common;
using Brarovo.Framework.Data;
using IMapping = NHibernate.Engine.IMapping;
using Expression = NHibernate.Criterion.Expression;
using System.Data.SqlTypes;
using System.Reflection;
using jalneLio.Common.Domain;

namespace jalneLio.Common.Hibernate
{
	/// <summary>
	/// Utility class for HQL, SQL.
	/// </summary>
	public static class HibernateUtil
	{
		/// <summary>
		/// хэш с маппингом полное имя класса-таблица в БД
		/// </summary>
		private static readonly ConcurrentDictionary<Type, string> TableNamesCache = new ConcurrentDictionary<Type, string>();

		/// <summary>
		/// Holds the dialect-quoted names, kept apart from TableNamesCache so each of them can be
		/// reused independently.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, string> QuotedTableNamesCache = new ConcurrentDictionary<Type, string>();

		/// <summary>
		/// Хэш с маппингом типов NHibernate "анонимных прокси" к настоящим бизнес-объектам/сущностям из БД, возвращаемых NHibernate.
		/// </summary>
		private static readonly ConcurrentDictionary<Type, Type> HibernateTypesToReal = new ConcurrentDictionary<Type, Type>();


		/// <summary>
		/// Gets delimited sequence.
		/// </summary>
		/// <param name="values">Values.</param>
		/// <param name="delimiter">Delimiter.</param>
		/// <returns>Delimited sequence.</returns>
		public static string GetSplittedSequence<T>(IEnumerable<T> values, string delimiter = ",")
		{
			var sb = new StringBuilder();

			bool first = true;

			foreach(var id in values)
			{
				if(!first)
				{
					sb.Append(delimiter);
				}

				// Each value is wrapped in single quotes with no escaping, using its ToString
				// form. For example, {1,2} with "," gives '1','2'.
				sb.Append("'").Append(id).Append("'");

				first = false;
			}

			return sb.ToString();
		}

		/// <summary>
		/// Criterion  based on entity's IsDeleted flag.
		/// </summary>
		/// <param name="alias">Entity alias.</param>
		/// <param name="deleted">If true then entity must be deleted else not.</param>
		/// <returns>Criterion based on entity's IsDeleted flag.</returns>
		public static ICriterion GetDeletionCriterion(string alias, bool deleted)
		{
			return GetBoolCriterion(alias, "IsDeleted", deleted);
		}

		/// <summary>
		/// Criterion based on boolean property. Can be used to fetch from database entities by its boolean flag.
		/// </summary>
		/// <param name="alias">Entity alias.</param>
		/// <param name="property">Boolean property name.</param>
		/// <param name="flag">The flag.</param>
		/// <returns>Criterion based on boolean property.</returns>
		private static ICriterion GetBoolCriterion(string alias, string property, bool flag)
		{
			string propName = GetProperty(alias, property);
			ICriterion criterion = Restrictions.Eq(propName, flag);
			if (!flag)
			{
				// When looking for false, a NULL in the column also counts as false.
				criterion = Restrictions.Or(Restrictions.IsNull(propName), criterion);
			}

			return criterion;
		}

		internal static string GetProperty(string alias, string prop)
		{
			if (alias == null) return prop;
			return alias + "." + prop;
		}

		/// <summary>
		/// Получает значение ячейки результата запроса с учетом принадлежности к определенному типу.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="row"></param>
		/// <param name="index"></param>
		/// <returns></returns>
		public static T Get<T>(this object[] row, int index)
		{
			var value = row[index];

			// A null cell gives default(T), so for a value type T a database NULL reads as 0 or
			// false. A mismatched boxed type throws InvalidCastException.
			return value == null ? default(T) : (T)value;
		}

		/// <summary>
		/// Получает значение ячейки результата запроса с учетом принадлежности к определенному типу.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="row"></param>
		/// <param name="alias"></param>
		/// <returns></returns>
		public static T Get<T>(this IDictionary row, string alias)
		{
			var value = row[alias];

			return value == null ? default(T) : (T)value;
		}

		public static int GetIntOrDefault(this IDictionary row, string alias)
		{
			var value = row[alias];

			if(value != null)
				return Convert.ToInt32(value);

			return 0;
		}
		public static short GetShort(this object[] row, int index)
		{
			return Convert.ToInt16(row[index]);
		}

		public static bool GetBool(this IDictionary row, string alias)
		{
			var value = row[alias];

			// Some drivers return flags as int, so any positive value counts as true. A null cell
			// gives false, and other types throw on the cast.
			if(value is int intValue)
			{
				return intValue > 0;
			}

			return (bool?)value ?? false;
		}

		public static string GetTableNameForType(ISession session, Type type)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}
			string tableName;
			if (TableNamesCache.TryGetValue(type, out tableName))
			{
				return tableName;
			}
			ISessionFactoryImplementor sessionFactory = (ISessionFactoryImplementor)session.SessionFactory;
			string entityName = sessionFactory.TryGetGuessEntityName(GetType(type));
			if (String.IsNullOrEmpty(entityName))
			{
				throw new ArgumentException(String.Format("'{0}' not mapped.", type.Name));
			}
			IEntityPersister entityPersister = sessionFactory.TryGetEntityPersister(entityName);
			if (entityPersister == null)
			{
				throw new ArgumentException(String.Format("Can not find persister for {0}", entityName));
			}
			// The cache is keyed by the type as passed in, while lookup goes through the unproxied
			// type, so a proxy type and its base get separate entries.
			return TableNamesCache[type] = ((ILockable)entityPersister).RootTableName;
		}

		/// <summary>
		/// Получает имя таблицы для сущности, учитывая особенности СУБД.
		/// Включает в себя кавычки.
		/// </summary>
		public static string GetTableNameByTypeForSql(ISession session, Type type)
		{
			// The first session seen fills the cache for each type; later calls do not touch the
			// session at all.
			return QuotedTableNamesCache.GetOrAdd(type, _ => GetSqlQueryHelper().GetSqlTableName(GetTableNameForType(session, type)));
		}

		/// <summary>
		/// Получение типа сущности или его не "прокси" базового типа (т.е. типа исходной сущности).
		/// </summary>
		/// <param name="entity">Сущность или её "прокси" - результат работы NHibernate при применении к свойствам сущности грязной магии с CGLib.</param>
		public static Type GetType(object entity)
		{
			return GetType(entity.GetType());
		}

		/// <summary>
		/// Получение типа сущности или его не "прокси" базового типа (т.е. типа исходной сущности).
		/// </summary>
		/// <param name="type">Тип сущности или её "прокси"</param>
		private static Type GetType(Type type)
		{
			// For proxies the mapped type is taken to be the direct base type. The lambda reads
			// the captured type rather than t, but the two are the same value for the given key.
			return HibernateTypesToReal.GetOrAdd(type,
												t => IsSpringAopProxy(t) || IsHibernateProxy(t) 
														? type.BaseType
														: t);
		}

		private static bool IsSpringAopProxy(Type type)
		{
			// This is a check on the name only: any type whose full name contains "AopProxy" is
			// treated as a proxy.
			return type.FullName != null && type.FullName.Contains("AopProxy");
		}

		private static bool IsHibernateProxy(Type type)
		{
			return typeof(INHibernateProxy).IsAssignableFrom(type);
		}

		public static void InsertChildItems<T>(this IStatelessSession session, 
			Type ownerType, Guid ownerId, string collectionFieldName, IList<T> childItems)
		{
			var sessionImplementor = session.GetSessionImplementation();

			var sessionFactoryImplementor = sessionImplementor.Factory;
			var fullPropertyName = NHibernate.Util.StringHelper.Qualify(ownerType.FullName, collectionFieldName);
			var collectionPersister = sessionFactoryImplementor
				.GetCollectionPersister(fullPropertyName);

			// This wrapper marks every element as needing an insert, so the persister writes all
			// the rows directly through the stateless session.
			var childItemCollection = new StatatelessPersistentListForInsert<T>(sessionImplementor, childItems);
			collectionPersister.InsertRows(childItemCollection, ownerId, sessionImplementor);
		}

		/// <summary>
		/// Пытается вставить или обновить сущность на основе pk (id)
		/// </summary>
		/// <param name="session">Сессия NHibernate</param>
		/// <param name="existingIds">Существующие pk в БД</param>
		/// <param name="item">Сущность, которую надо вставить или обновить</param>
		public static void InsertOrUpdate<T>(this IStatelessSession session
			, ICollection<Guid> existingIds, T item)
			where T : BaseEntity
		{
			// The choice rests only on the id being in the given set; stale existingIds lead to an
			// Update that matches no rows, or to a duplicate insert.
			if(existingIds.Contains(item.Id))
			{
				session.Update(item);
			}
			else
			{
				session.Insert(item);
			}
		}

		private static void AppendLockQuery(StringBuilder sb, string uniqueResourceName)
		{
			// escaping to avoid sql injection
			sb.AppendLine(string.Format("EXEC sp_getapplock @Resource = '{0}', @LockMode = 'Exclusive';",
				EscapeSqlString(uniqueResourceName.ToUpperInvariant())));
		}

		private static string EscapeSqlString(string sqlString)
		{
			return sqlString.Replace("'", "''");
		}

		internal static void Lock(this ISession session, params string[] uniqueResourceNames)
		{
			if(session == null)
			{
				throw new ArgumentNullException("session");
			}

			// sp_getapplock exists only on SQL Server, so Postgres is refused up front.
			if(session.IsPostgres())
			{
				throw new InvalidOperationException("Use 'SELECT FOR UPDATE' sql statement for locking in PostgreSql");
			}

			var sb = new StringBuilder();
			foreach(var uniqueResourceName in uniqueResourceNames)
			{
				// Null and empty names are skipped, and if none are left no SQL is sent at all.
				if(!string.IsNullOrEmpty(uniqueResourceName))
				{
					AppendLockQuery(sb, uniqueResourceName);
				}
			}

			if(sb.Length == 0)
			{
				DaldeZaLogManager.GetLogger(typeof(HibernateUtil)).Debug("SpGetAppLockImpl called with empty params");
				return;
			}

			var sqlQuery = session.CreateSQLQuery(sb.ToString());
			// All the locks go out in one batch and are taken in the order the names were given;
			// callers that take several locks should pass them in the same order.
			sqlQuery.ExecuteUpdate();
		}

		public static void LockTable(this ISession session, string tableName)
		{
			if(session == null)
			{
				throw new ArgumentNullException("session");
			}

			if(tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}

			var lockTableSqlCmd = GetSqlQueryHelper().GetLockTableSqlCmd(tableName);
			var sqlQuery = session.CreateSQLQuery(lockTableSqlCmd);
			sqlQuery.ExecuteUpdate();
		}

		public static TEntity GetOrCreateWithRetry<TEntity>(ISession session,
				Func<ISession, TEntity> getter, Func<ISession, TEntity> adder)
				where TEntity : class
		{
			if(session == null)
			{
				throw new ArgumentNullException("session");
			}

			if(getter == null)
			{
				throw new ArgumentNullException("getter");
			}

			if(adder == null)
			{
				throw new ArgumentNullException("adder");
			}

			// Handles a race between concurrent creators: if the adder hits a unique violation,
			// whatever the other writer inserted is read back.
			try
			{
				var result = getter(session);
				if(result == null)
				{
					result = adder(session);
				}
				return result;
			}
			catch(ADOException adoException)
			{
				if(!IsUniqueConstraintViolation(adoException))
				{
					throw;
				}

				// The failed insert is cleared from the session before the getter reads the row
				// the other writer inserted; if it still finds nothing, the original exception is rethrown.
				session.Clear();
				var item = getter(session);
				if(item != null)
				{
					return item;
				}

				throw;
			}
		}

		private static bool IsUniqueConstraintViolation(Exception adoException)
		{
			// Only SqlClient exceptions are recognised, so on Postgres this returns false and the
			// exception propagates.
			var sqlException = adoException.InnerException as SqlException;

			if(sqlException != null)
			{
				return sqlException.Number == 2601 // Cannot insert duplicate key row in object '...' with unique index '...'.
					|| sqlException.Number == 2627; // Violation of UNIQUE KEY constraint '...'. Cannot insert duplicate key in object '...'.
			}

			return false;
		}

		[Obsolete("use nameof() instead")]
		public static string GetMemberName<T, TValue>(Expression<Func<T, TValue>> memberAccess)
		{
			return ((MemberExpression)memberAccess.Body).Member.Name;
		}

		/// <summary>
		/// Возвращает пары <code>имя_свойства - имя_колонки</code> для переданного типа
		/// </summary>
		/// <remarks>
		/// Возвращаемый словарь используется для RevisionService.ProcessQueryMapping, чтобы правильно производить сортировку по полям Сущностей
		/// </remarks>
		/// <returns>Возвращает <see cref="Dictionary{TKey,TValue}"/> с маппингом имя_свойства - имя_колонки</returns>
		public static Dictionary<string, string> GetPropertyAndColumnNames(this ISessionFactory sessionFactory, Type entityType)
		{
			var classMetadata = sessionFactory.GetClassMetadata(entityType.ToString());
			var metadata = (AbstractEntityPersister) classMetadata;
			var result = new Dictionary<string, string>();
			string idPropertyName = classMetadata.IdentifierPropertyName;
			// Only the first key column is used, so composite keys are reduced to one column.
			string idColumnName = metadata.KeyColumnNames[0];
			result.Add(idPropertyName, idColumnName);

			// This reads a private field of AbstractEntityPersister through reflection and will
			// fail with a null reference if NHibernate renames that field.
			var subclassPropertyColumnNames = (Dictionary<string, string[]>) typeof (AbstractEntityPersister)
				.GetField("subclassPropertyColumnNames", BindingFlags.Instance | BindingFlags.NonPublic)
				.GetValue(metadata);
			foreach (var pair in subclassPropertyColumnNames)
			{
				if (pair.Value.Length < 1)
				{
					continue;
				}

				if (pair.Value[0] == idColumnName)
				{
					// This depends on the field's enumeration order, which puts the type's own
					// properties before the id column and the inherited ones after it.
					break; //дошли до IdColumnName, он нам больше не нужен, дальше наследуемые свойства лежат
				}

				result.Add(pair.Key, pair.Value[0]);
			}
			return result;
		}

		/// <summary>
		/// Возвращает список сущностей по множеству Id.<br/>
		/// para name="query">запрос основывается на <seealso cref="TSource"/>.<br/></para><br/>
		/// para name="ids">коллецкия <seealso cref="TKey"/> в которой храняться все <seealso cref="BaseEntity"/> которые нам нужны.<br/></para><br/>
		/// para name="referenceProperty">свойство выборки (<seealso cref="TSource"/> для выборки через 'or').<br/></para><br/>
		/// para name="columnName">колонка в <seealso cref="TSource"/> которая используется для выборки 
		/// - 'exists (SELECT 1 FROM ', tableName, " t WHERE t.id = ").append(columnName).append(")'<br/></para>
		/// </summary>
		public static IList<TResult> GetEntitiesByIdSet<TSource, TKey, TResult>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ISet<TKey> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName,
			bool existsCondition = true,
			params IProjection[] projections) where TSource : class
		{
			if (ids.Count == 0)
				return new List<TResult>();

			// Below 2000 ids a parameterised IN is used; larger sets go through a temporary table,
			// which keeps the query under the driver's limit on parameters.
			if (ids.Count < 2000)
			{
				AbstractCriterion condition = Restrictions.On(referenceProperty).IsIn(ids.ToArray());

				if (!existsCondition)
				{
					condition = Restrictions.Not(condition);
				}

				return ApplyProjections<TSource, TResult>(query.Where(condition), projections).List<TResult>();
			}

			using (var tempTable = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof (TSource)), new HashSet<TKey>(ids)))
			{
				// The table alias this_ is the one NHibernate generates for the root entity, so
				// the query must not have a custom root alias. columnName goes into the SQL as it
				// stands.
				var sqlCondition = Expression.Sql($"{(existsCondition ? string.Empty : "not")} exists (SELECT 1 FROM {tempTable.TableName} t WHERE t.id = this_.{columnName})");

				var queryOfEntities = query.Where(sqlCondition);

				return ApplyProjections<TSource, TResult>(queryOfEntities, projections).List<TResult>();
			}
		}

		/// <summary>
		/// Возвращает список записей по множеству Id.<br/>
		/// para name="session">сессия NHibernate.<br/></para><br/>
		/// para name="ids">коллеция <seealso cref="TKey"/> в которой храняться все записи которые нам нужны.<br/></para><br/>
		/// para name="columnName">колонка в <seealso cref="sqlQueryTemplate"/> которая используется для выборки.<br/></para><br/>
		/// para name="applyFilters">Позволяет добавить параметры к запросу<br/></para><br/>
		/// para name="inCondition">когда true - in, когда false - not in.<br/></para>
		/// </summary>
		public static IList<TResult> GetEntitiesByIdSet<TKey, TResult>(
			ISession session,
			string sqlQueryTemplate,
			ISet<TKey> ids,
			string columnName,
			Func<IQuery, IQuery> applyFilters,
			bool inCondition = true)
		{
			if (ids.Count == 0)
				return new List<TResult>();

			if (ids.Count < 2000)
			{
				IQuery sqlQuery = session.CreateSQLQuery(string.Format(sqlQueryTemplate, " and " + columnName + " " + (inCondition ? string.Empty : "not") + " in (:ids)"));

				if (applyFilters != null)
				{
					sqlQuery = applyFilters(sqlQuery);
				}
				// The filters run before the ids list is bound, and the template must have a {0}
				// slot for the condition.
				return sqlQuery.SetParameterList("ids", ids).List<TResult>();
			}

			using (var tempTable = new TempTableWrapper<TKey>(session, "tempIds", new HashSet<TKey>(ids)))
			{
				// The temp-table path uses exists, or not exists when inCondition is false.
				string condition = " and " + (inCondition ? string.Empty : "not") + " exists (SELECT 1 FROM " + tempTable.TableName + " t WHERE t.id = " + columnName + ")";

				IQuery sqlQuery = session.CreateSQLQuery(string.Format(sqlQueryTemplate, condition));

				if (applyFilters != null)
				{
					sqlQuery = applyFilters(sqlQuery);

				}
				return sqlQuery.List<TResult>();
			}
		}

		/// <summary>
		/// Возвращает количество сущностей по множеству Id.<br/>
		/// para name="session">сессия NHibernate.<br/></para><br/>
		/// para name="query">запрос основывается на <seealso cref="TSource"/>.<br/></para><br/>
		/// para name="ids">коллецкия <seealso cref="TKey"/> в которой храняться все <seealso cref="BaseEntity"/> которые нам нужны.<br/></para><br/>
		/// para name="referenceProperty">свойство выборки (<seealso cref="TSource"/> для выборки через 'or').<br/></para><br/>
		/// para name="columnName">колонка в <seealso cref="TSource"/> которая используется для выборки 
		/// - 'exists (SELECT 1 FROM ', tableName, " t WHERE t.id = ").append(columnName).append(")'<br/></para>
		/// </summary>
		public static int GetEntitiesCountByIdSet<TSource, TKey>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ISet<TKey> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName,
			params IProjection[] projections) where TSource : class
		{

			// Unlike GetEntitiesByIdSet there is no early return on an empty set; an empty IN goes
			// to the database as it is.
			if(ids.Count < 2000)
			{
				return
					query.Where(Restrictions.On(referenceProperty).IsIn(ids.ToArray())).RowCount();

			}

			using (var tempTable = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof (TSource)), new HashSet<TKey>(ids)))
			{
				var condition = Expression.Sql(string.Format("exists (SELECT 1 FROM {0} t WHERE t.id = this_.{1})",
					tempTable.TableName, columnName));

				return query.Where(condition).RowCount();
			}
		}

		public static bool AtLeastOneExists<TSource>(this IQueryOver<TSource, TSource> query) where TSource : class
		{
			// Selecting a constant with Take(1) avoids loading whole entities; an empty result
			// gives default 0, which reads as false.
			return query.Select(e => 1)
						.Take(1)
						.SingleOrDefault<int>() == 1;
		}

		public static bool AtLeastOneExists<TSource>(this QueryOver<TSource, TSource> query, ISession session) where TSource : class
		{
			return query.GetExecutableQueryOver(session).AtLeastOneExists();
		}

		/// <summary>
		/// Возвращает список сущностей по множеству Id.<br/>
		/// para name="query">запрос основывается на <seealso cref="TSource"/>.<br/></para><br/>
		/// para name="ids">коллецкия <seealso cref="Guid"/> в которой храняться все <seealso cref="BaseEntity"/> которые нам нужны.<br/></para><br/>
		/// para name="referenceProperty">свойство выборки (<seealso cref="TSource"/> для выборки через 'or').<br/></para><br/>
		/// para name="columnName">колонка в <seealso cref="TSource"/> которая используется для выборки 
		/// - 'exists (SELECT 1 FROM ', tableName, " t WHERE t.id = ").append(columnName).append(")'<br/></para>
		/// </summary>
		public static IList<TResult> GetEntitiesByIdSet<TSource, TResult>(this IQueryOver<TSource, TSource> query,
			ISession session, ISet<Guid> ids, Expression<Func<TSource, object>> referenceProperty, string columnName, params IProjection[] projections)
			where TSource : class
		{
			return query.GetEntitiesByIdSet<TSource, Guid, TResult>(session, ids, referenceProperty, columnName, true, projections);
		}

		/// <summary>
		/// Возвращает список сущностей по множеству Id.<br/>
		/// para name="query">запрос основывается на <seealso cref="TSource"/>.<br/></para><br/>
		/// para name="ids">коллецкия <seealso cref="TKey"/> в которой храняться все <seealso cref="BaseEntity"/> которые нам нужны.<br/></para><br/>
		/// para name="referenceProperty">свойство выборки (<seealso cref="TSource"/> для выборки через 'or').<br/></para><br/>
		/// para name="columnName">колонка в <seealso cref="TSource"/> которая используется для выборки 
		/// - 'exists (SELECT 1 FROM ', tableName, " t WHERE t.id = ").append(columnName).append(")'<br/></para>
		/// </summary>
		public static IList<TSource> GetEntitiesByIdSet<TSource, TKey>(this IQueryOver<TSource, TSource> query,
																	   ISession session,
																	   ISet<TKey> ids,
																	   Expression<Func<TSource, object>> referenceProperty,
																	   string columnName) where TSource : class
		{
			return query.GetEntitiesByIdSet<TSource, TKey, TSource>(session, ids, referenceProperty, columnName, true);
		}

		public static int UniqueResultAsInt32(this IQuery query)
		{
			return Convert.ToInt32(query.UniqueResult());
		}

		public static IDisposable GetBulkWrapper(this ISession session)
		{
			return new BulkOperationWrapper(session);
		}

		private static IQueryOver<TSource, TSource> ApplyProjections<TSource, TResult>(this IQueryOver<TSource, TSource> query, params IProjection[] projections)
			where TSource : class
		{
			if (projections == null)
				return query;

			if (projections.Any())
			{
				query = query.Select(projections);

				// Value-type results come back as the raw projected value; class results are
				// filled by alias, so projection aliases must match property names.
				return typeof (TResult).IsValueType ? query : query.TransformUsing(Transformers.AliasToBean<TResult>());
			}

			return query;
		}

		public static Dialect GetDialect(this ISession session)
		{
			var mapping = (IMapping)session.SessionFactory;
			return mapping.Dialect;
		}

		public static bool IsPostgres(this ISession session)
		{
			// This relies on the dialect's type, so a dialect that does not derive from
			// PostgreSQL83Dialect is not detected. The parameterless overload asks the vendor
			// factory instead.
			return session.GetDialect() is PostgreSQL83Dialect;
		}

		public static bool IsPostgres()
		{
			return GetDBType() == DbTypes.Postgres;
		}

		public static bool IsMsSql(this ISession session)
		{
			return session.GetDialect() is MsSql2008Dialect;
		}

		public static bool IsMsSql()
		{
			return GetDBType() == DbTypes.MsSql;
		}

		public static ISqlQueryHelper GetSqlQueryHelper()
		{
			var factory = VendorSpecificFactoryContainer.GetVendorSpecificFactory();

			return factory.GetSqlQueryHelper();
		}

		public static DbTypes GetDBType()
		{
			return GetSqlQueryHelper().DbType;
		}

		public static int ExecuteUpdateByParts(this ISessionManager sessionManager, string sql, int batchSize, Action<int> reportProgress=null, int? reportStep=null)
		{
			// A zero step would make the modulo below throw DivideByZeroException.
			if(reportStep.HasValue && reportStep < 1)
			{
				throw new ArgumentException("Report step should be null or greater then zero.", "reportStep");
			}

			int batchCount;
			int batchPos = 0;

			do
			{
				// Each batch runs in its own transaction, so earlier batches stay committed if a
				// later one fails. The SQL must use :batchSize and return the number of rows it
				// affected.
				batchCount = sessionManager.CallTransacted(session =>
					session.CreateSQLQuery(sql)
					.SetInt32("batchSize", batchSize)
					.ExecuteUpdate());

				batchPos += batchCount;

				// Progress is reported only when the running total lands exactly on a multiple of
				// the step. For example, with batch 300 and step 500 the reports come at 1500,
				// 3000 and so on.
				if(reportProgress != null && reportStep.HasValue && batchPos%reportStep == 0)
				{
					reportProgress(batchPos);
				}

			} while(batchCount == batchSize);

			return batchPos;
		}

		/// <summary>
		/// <see cref="IStatelessSession"/> не поддерживает проинсерт не коллекций. Эта обёртка это исправляет.
		/// </summary>
		/// <remarks>
		/// Она использует тот факт, что коллекции у сущеностей не сериализуются.
		/// Мы подсовываем инсерту коллекцию, которая содержит сущности,
		/// т.е. вставка сущности превращается в вставку обработку <see cref="NHibernate.Collection.Generic.PersistentGenericList{T}"/>.
		/// </remarks>
		/// <typeparam name="T">тип сущности</typeparam>
		private sealed class StatatelessPersistentListForInsert<T> : PersistentGenericList<T>
		{
			public StatatelessPersistentListForInsert(ISessionImplementor session, IList<T> list) : base(session, list)
			{
			}

			public override bool NeedsInserting(object entry, int i, IType elemType)
			{
				return true;
			}

			public override object GetIdentifier(object entry, int i)
			{
				var result = entry as IWithId<Guid>;
				// Guid-keyed entities give their own Id as the row identifier; all others use the
				// base behaviour.
				return result != null ? result.Id : base.GetIdentifier(entry, i);
			}
		}

		/// <summary>
		/// отключает сброс в БД и создание ревизий для массовых операций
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
				// Pending changes are flushed before the flags are re-enabled. If Flush throws,
				// the flags stay off for the rest of the session.
				session.Flush();
				session.SetFlushAfterChangeEnabled(true);
				session.SetLogOnAddOrUpdateEnabled(true);
			}
		}
	}
}
