using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Helpers;
using jalneLio.Common.Logging;
using Microsoft.Data.SqlClient;
using NHibernate;
using NHibernate.Collection.Generic;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Engine;
using NHibernate.Persister.Collection;
using NHibernate.Persister.Entity;
using NHibernate.Proxy;
using NHibernate.SqlCommand;
using NHibernate.Transform;
using NHibernate.Type;
using NHibernate.Util;
using Brarovo.Framework.Common;

// ReSharper disable once CheckNamespace
namespace jalneLio.Common.Hibernate
{
	public static class HibernateUtil
	{
		public static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(HibernateUtil), "DAL");

		/// <summary>
		/// by default sql used in string.quote method has 65000 param limit, and llblgen has 2500 param per query limit. Castle transaction sets a timeout for query so the sql is blocked for other querys.
		/// param limit for Postgre sql is 32768, for ms sql is 2048.
		/// </summary>
		public const int MaxSqlParametersCount = 2000;

		/// <summary>
		/// Размер входной последовательности по умолчанию, для которой не нужно использовать метод запроса объекта из временной таблицы
		/// </summary>
		public const int BatchSizeForSqlInClause = 1000;

		private static readonly ConcurrentDictionary<Type, string> TableNamesCache = new ConcurrentDictionary<Type, string>();

		private static readonly ConcurrentDictionary<Type, string> QuotedTableNamesCache = new ConcurrentDictionary<Type, string>();

		private static readonly ConcurrentDictionary<Type, Type> HibernateTypesToReal = new ConcurrentDictionary<Type, Type>();

		public static readonly IProjection IdProperty =
			Projections.Property<BaseEntity>(e => e.Id);

		public static string GetSplittedSequence<T>(IEnumerable<T> values, string delimiter = ",")
		{
			StringBuilder list = new StringBuilder();
			bool first = true;
			foreach(T value    in    values)
			{
				if (!first)
					list.Append(delimiter);
				// Each value is wrapped in single quotes as written, with no escaping of quotes
				// inside the value. An empty sequence returns an empty string.
				list.Append("'").Append(value).Append("'");

				first = false;
			}
			return list.ToString();
		}

		public static ICriterion GetDeletionCriterion(string alias, bool deleted)
		{
			return GetBoolCriterion(alias, "IsDeleted", deleted);
		}

		private static ICriterion GetBoolCriterion(string alias, string property, bool flag)
		{
			var prop = GetProperty(alias, property);
			ICriterion result = Restrictions.Eq(prop, flag);
			// For false, NULL also counts as false, so rows with an unset flag match a "not
			// deleted" filter.
			if (!flag)
				result = Restrictions.Or(Restrictions.IsNull(prop), result);
			return result;
		}

		/// <summary>
		/// Restrictions.In: рефлексия на тип параметра в C# очень медленная, и в случае приведения Guid[] к IEnumerable наступает реально тормоз.
		/// </summary>
		public static AbstractCriterion GetRestrictionIn<T>(IProjection projection, ICollection<T> values)
		{
			// The specific Guid list and array cases come first so that they avoid the slow
			// reflection path described above. Other generic collections are boxed into an object
			// array.
			return values switch
			{
				List<Guid> guidList => Restrictions.In(projection, guidList),
				Guid[] guidArray => Restrictions.In(projection, guidArray),
				ICollection nonGenericCollection => Restrictions.In(projection, nonGenericCollection),
				_ => Restrictions.In(projection, values.Cast<object>().ToArray())
			};
		}

		internal static string GetProperty(string alias, string prop)
		{
			return alias == null ? prop : alias + "." + prop;
		}

		public static T Get<T>(this object[] row, int index)
		{
			var value = row[index];
			// A null cell gives default(T). A non-null value must already be exactly T, since
			// unboxing does not convert, so an Int64 cell read as int throws.
			return value == null ? default(T) : (T)value;
		}

		public static T Get<T>(this IDictionary row, string alias)
		{
			var value = row[alias];
			return value == null ? default(T) : (T)value;
		}
        
		public static int GetIntOrDefault(this IDictionary row, string alias)
		{
			var value = row[alias];
			return value != null ? Convert.ToInt32(value) : default(int);
		}

		public static short GetShort(this object[] row, int index)
		{
			var value = row[index];
			return Convert.ToInt16(value);
		}

		public static bool GetBool(this IDictionary row, string alias)
		{
			var value = row[alias];
			// Integer columns count as true when positive; null counts as false. Any other type
			// must already be a bool, or the cast throws.
			if (value is int intValue)
				return intValue > 0;

			return (bool)(value ?? false);
		}

		public static string GetTableNameForType(this ISession session, Type type)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			string tableName;
			if (TableNamesCache.TryGetValue(type, out tableName))
				return tableName;

			ISessionFactoryImplementor factory = (ISessionFactoryImplementor) session.SessionFactory;
			string entityName = factory.TryGetGuessEntityName(GetType(type));
			if (string.IsNullOrEmpty(entityName))
				throw new ArgumentException(string.Format("'{0}' not mapped.", type.Name));

			IEntityPersister persister = factory.TryGetEntityPersister(entityName);
			if (persister == null)
				throw new ArgumentException(string.Format("Can not find persister for {0}", entityName));

			// The cache holds the unquoted root table name; if two threads race here, both compute
			// the same value and the later write wins.
			return TableNamesCache[type] = ((ILockable)persister).RootTableName;
		}

		/// <summary>
		/// The discriminator value the mapping gives the (sub)class, e.g. for a dtype column.
		/// </summary>
		public static string GetDiscriminatorValue(ISession session, Type type)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			var factory = (ISessionFactoryImplementor)session.SessionFactory;
			var entityName = factory.TryGetGuessEntityName(GetType(type));
			if (string.IsNullOrEmpty(entityName))
				throw new ArgumentException(string.Format("'{0}' not mapped.", type.Name));

			var persister = (NHibernate.Persister.Entity.IQueryable)factory.GetEntityPersister(entityName);
			return Convert.ToString(persister.DiscriminatorValue, System.Globalization.CultureInfo.InvariantCulture);
		}

		public static string GetTableNameByTypeForSql(ISession session, Type type)
		{
			return QuotedTableNamesCache.GetOrAdd(type, _ => GetSqlQueryHelper().GetSqlTableName(GetTableNameForType(session, type)));
		}

		public static Type GetType(object entity)
		{
			return GetType(entity.GetType());
		}

		private static Type GetType(Type type)
		{
			// Proxy types are mapped to their base type so that mapping lookups use the mapped
			// entity class. The result is cached per proxy type.
			return HibernateTypesToReal.GetOrAdd(type, t => IsSpringAopProxy(t) || IsHibernateProxy(t) ? type.BaseType : t);
		}

		private static bool IsSpringAopProxy(Type type)
		{
			return type.FullName != null && type.FullName.Contains("AopProxy");
		}

		private static bool IsHibernateProxy(Type type)
		{
			return typeof(INHibernateProxy).IsAssignableFrom(type);
		}

		/// <summary>
		/// StatelessSession.Insert doesn't cascade insert subentities because subentities has 'cascade="none"' attribute in mapping
		/// </summary>
		public static void InsertChildItems<T>(this IStatelessSession session, Type ownerType, Guid ownerId, string collectionFieldName, IList<T> childItems)
		{
			ISessionImplementor sessionImplementor = session.GetSessionImplementation();
			ISessionFactoryImplementor factory = sessionImplementor.Factory;

			string fullTableName = StringHelper.Qualify(ownerType.FullName, collectionFieldName);
			ICollectionPersister persister = factory.GetCollectionPersister(fullTableName);
			var persistentGenericList = new StatelessPersistentListForInsert<T>(sessionImplementor, childItems);

			// The rows are written straight through the collection persister under the given owner
			// id, because a stateless insert of the owner does not insert its children.
			persister.InsertRows(persistentGenericList, ownerId, sessionImplementor);
		}

		public static void InsertOrUpdate<T>(this IStatelessSession session, ICollection<Guid> existingIds, T item)
			where T : BaseEntity
		{
			if (existingIds.Contains(item.Id))
				session.Update(item);
			else
				session.Insert(item);
		}

		private static void AppendLockQuery(StringBuilder sb, string uniqueResourceName)
		{
			sb.AppendLine(
				"EXEC sp_getapplock " +
				$"@Resource = '{EscapeSqlString(uniqueResourceName.ToUpperInvariant())}', " +
				"@LockMode = 'Exclusive';");
		}
		
		private static string EscapeSqlString(string sqlString)
		{
			return sqlString.Replace("'", "''");
		}

		internal static void Lock(this ISession session, params string[] uniqueResourceNames)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			// sp_getapplock exists only on SQL Server, so PostgreSQL sessions are refused before
			// any SQL is built.
			if (session.IsPostgres())
				throw new InvalidOperationException("Use 'SELECT FOR UPDATE' sql statement for locking in PostgreSql");

			StringBuilder sqlQuery = new StringBuilder();
			foreach (var resourceName in uniqueResourceNames)
			{
				// Null or empty names are skipped. If nothing remains, no SQL runs and the call
				// only logs.
				if(string.IsNullOrEmpty(resourceName))
					continue;
				AppendLockQuery(sqlQuery, resourceName);
			}

			if (sqlQuery.Length == 0)
			{
				Log.Debug("SpGetAppLockImpl called with empty params");
				return;
			}
			
			session
				.CreateSQLQuery(sqlQuery.ToString())
				.ExecuteUpdate();
		}

		public static void LockTable(this ISession session, string tableName)
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));

			if (tableName == null)
				throw new ArgumentNullException(nameof(tableName));

			var sql = GetSqlQueryHelper().GetLockTableSqlCmd(tableName);

			session
				.CreateSQLQuery(sql)
				.ExecuteUpdate();
		}

		/// <summary>
		/// Выполняет работу геттера getter. Если была выброшена NHibernate.ADOException с кодом 2627 — нарушение
		/// ограничения уникальности, то выполняется работа getter еще раз, чтобы восстановиться и дать возможность
		/// вызывающему коду выполнить свои действия. Фактически во втором вызове приложение будет использовать уже существующую
		/// запись в БД, так как предполагается, что таковая была создана из другого потока/процесса, из-за чего и
		/// случилось нарушение ограничения уникальности.
		/// </summary>
		/// <typeparam name="TEntity">Тип результата (доменный объект приложения)</typeparam>
		/// <param name="session">Текущая сессия NHibernate</param>
		/// <param name="getter">функция получения доменного объекта</param>
		/// <param name="adder">функция добавления доменного объекта, в это время, при проблемах уникальности можно бросать ADOException</param>
		/// <param name="isCreated">Выходное значение: создали или получили существующий</param>
		/// <returns>Доменный объект, созданный getter.</returns>
		public static TEntity GetOrCreateWithRetry<TEntity>(
			ISession session, Func<ISession, TEntity> getter, Func<ISession, TEntity> adder, out bool isCreated)
			where TEntity : class
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (getter == null)
				throw new ArgumentNullException(nameof(getter));
			if (adder == null)
				throw new ArgumentNullException(nameof(adder));

			isCreated = false;
			try
			{
				TEntity result = getter(session);
				if (result != null)
					return result;
				// adder runs only when getter found nothing. isCreated is true only when adder
				// returns a non-null entity.
				result = adder(session);
				isCreated = result != null;
				return result;
			}
			catch (ADOException adoException)
			{
				// Only SQL Server errors 2601 and 2627 lead to a retry; every other ADOException,
				// and any inner exception that is not a SqlException, is rethrown unchanged.
				if (!IsUniqueConstraintViolation(adoException))
					throw;

				// A uniqueness conflict is taken to mean that another thread or process created
				// the row first, so reading it again usually returns that row. If getter still
				// finds nothing, the original exception is rethrown and isCreated stays false.
				// The failed insert is cleared from the session first, so the getter doesn't flush it again.
				session.Clear();
				TEntity result = getter(session);
				if (result != null)
					return result;
				throw;
			}
		}

		/// <summary>
		/// Выполняет работу adder. Если была выброшена NHibernate.ADOException с кодом 2627 — нарушение
		/// ограничения уникальности, то выполняется работа getter, чтобы получить уже существующий объект
		/// </summary>
		/// <typeparam name="TEntity">Тип результата (доменный объект приложения)</typeparam>
		/// <param name="session">Текущая сессия NHibernate</param>
		/// <param name="getter">функция получения доменного объекта</param>
		/// <param name="adder">функция добавления доменного объекта, в это время, при проблемах уникальности можно бросать ADOException</param>
		/// <param name="isCreated">Выходное значение: создали или получили существующий</param>
		/// <returns>Доменный объект, созданный adder.</returns>
		public static TEntity CreateOrGet<TEntity>(
			ISession session, Func<ISession, TEntity> getter, Func<ISession, TEntity> adder, out bool isCreated)
			where TEntity : class
		{
			if (session == null)
				throw new ArgumentNullException(nameof(session));
			if (getter == null)
				throw new ArgumentNullException(nameof(getter));
			if (adder == null)
				throw new ArgumentNullException(nameof(adder));

			isCreated = false;
			try
			{
				// Unlike GetOrCreateWithRetry, the insert is tried first and getter runs only
				// after a uniqueness conflict. This saves a read when creation usually succeeds.
				var entity = adder(session);
				isCreated = entity != null;
				return entity;
			}
			catch (ADOException adoException)
			{
				if (!IsUniqueConstraintViolation(adoException))
					throw;

				session.Clear();
				TEntity result = getter(session);
				if (result != null)
					return result;
				throw;
			}
		}

		private static bool IsUniqueConstraintViolation(Exception adoException)
		{
			// Only a SqlException is checked, so a uniqueness conflict raised by PostgreSQL is
			// never recognised here and always propagates.
			var sqlException = adoException.InnerException as SqlException;
			if (sqlException != null)
			{
				var errorCode = sqlException.Number;
				if (errorCode == 2601 || errorCode == 2627) // Violation in unique index and Violation in unique constraint
					return true;
			}

			return false;
		}

		[Obsolete("use nameof() instead")]
		public static string GetMemberName<T, TValue>(Expression<Func<T, TValue>> memberAccess)
		{
			return ((MemberExpression)memberAccess.Body).Member.Name;
		}

		/// <summary>
		/// Возвращает оба имени колонки для первичного ключа, в т.ч. примесного.
		/// Для тестов
		/// </summary>
		public static Dictionary<string, string> GetPropertyAndColumnNames(this ISessionFactory sessionFactory, Type entityType)
		{
			var metadata = sessionFactory.GetClassMetadata(entityType.ToString());
			var persister = (AbstractEntityPersister)metadata;

			Dictionary<string, string> result = new Dictionary<string, string>();

			var propertyName = metadata.IdentifierPropertyName;
			var columnName = persister.KeyColumnNames[0];
			result.Add(propertyName, columnName);

            // The key column is read through a non-public NHibernate field, so this depends on
            // that field's name in the referenced NHibernate build. Properties are collected until
            // the one mapped to the key column.
            var field = typeof(AbstractEntityPersister).GetField("subclassPropertyColumnNames", BindingFlags.Instance | BindingFlags.NonPublic)
                ?? throw new ArgumentNullException("FieldInfo");
            foreach (var pair in (Dictionary<string, string[]>)field.GetValue(persister))
			{
				if (pair.Value.Length == 0)
					continue;

				if (pair.Value[0] == columnName)
					break;

				result.Add(pair.Key, pair.Value[0]);
			}

			return result;
		}

		public static ICriterion GetBitwiseMultiplyCriterion(string columnName, long value)
		{
			var dbType = GetDBType();

			string multiplyTemplate;
			switch (dbType)
			{
				case DbTypes.Sqlite:
					multiplyTemplate = $"({{alias}}.{columnName} & {value})";
					break;
				case DbTypes.PostgreSql:
					// The value is cast to bigint for each dialect, and the restriction matches
					// rows where the AND of the column and value is non-zero, meaning any of the
					// value's bits is set.
					multiplyTemplate = $"({{alias}}.{columnName} & (({value})::BIGINT))";
					break;
				default:
					multiplyTemplate = $"({{alias}}.{columnName} & CONVERT(BIGINT, {value}))";
					break;
			}

			return Restrictions.Not(
				Restrictions.Eq(
					Projections.SqlProjection(multiplyTemplate, null, null),
					0));
		}

		/// <summary>
		/// Метод специально не имеет перегрузки для requestedProperties = null, чтобы
		/// не возникли перегрузки, неразрешимые с учетом количества параметров.
		/// </summary>
		public static IList<TResult> GetEntitiesByIds<TSource, TKey, TResult>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ICollection<TKey> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName,
			bool existsCondition = true,
			bool isReadOnly = false,
			params IProjection[] projections)
			where TSource : class
		{
			// An empty id list returns an empty list without querying, even when existsCondition
			// is false, although a NOT IN over nothing would logically match every row.
			if (ids.Count == 0)
				return new List<TResult>();

			// Below MaxSqlParametersCount the ids go into an IN clause as parameters. At or above
			// it they are loaded into a temporary table and matched with EXISTS, which avoids the
			// parameter limit.
			if (ids.Count < MaxSqlParametersCount)
			{
				AbstractCriterion criterion = Restrictions.On(referenceProperty).IsIn(ids.ToArrayIfRequired());
				if (!existsCondition)
					criterion = Restrictions.Not(criterion);

				var resultQuery = query.Where(criterion);
				resultQuery = resultQuery.ApplyProjections<TSource, TResult>(projections);

				return resultQuery.List<TResult>();
			}

			using (var tempTable = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof(TSource)), ids))
			{
				// The raw SQL assumes the root alias this_ used by NHibernate criteria, and
				// columnName must name the matching column of that root table.
				var tempTableCriterion = NHibernate.Criterion.Expression.Sql(
					$"{(existsCondition ? string.Empty : "not")} " +
					$"exists (SELECT 1 FROM {tempTable.TableName} t WHERE t.id = this_.{columnName})");

				query = query.Where(tempTableCriterion)
					.ApplyProjections<TSource, TResult>(projections);
				return isReadOnly ? query.ReadOnly().List<TResult>() : query.List<TResult>();
			}
		}

		public static bool ExistsByIds<TSource, TKey>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ICollection<TKey> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName,
			bool existsCondition = true)
			where TSource : class
		{
			// With no ids the result is false without a query, even for a not-exists search.
			if (ids.Count == 0)
				return false;

			if (ids.Count < MaxSqlParametersCount)
			{
				AbstractCriterion criterion = Restrictions.On(referenceProperty).IsIn(ids.ToArrayIfRequired());
				if (!existsCondition)
					criterion = Restrictions.Not(criterion);

				return query.Where(criterion).AtLeastOneExists();
			}

			using (var tempTable = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof(TSource)), ids))
			{
				return query.Where(
						NHibernate.Criterion.Expression.Sql(
							$"{(existsCondition ? string.Empty : "not")} " +
							$"exists (SELECT 1 FROM {tempTable.TableName} t WHERE t.id = this_.{columnName})"))
					.AtLeastOneExists();
			}
		}
		
		/// <summary>
		/// При передаче отрицательного параметра inCondition метод выполняет обратный запрос -  возвращает все кроме ids.
		/// </summary>
		public static IList<TResult> GetEntitiesByIds<TKey, TResult>(ISession session, string sqlQueryTemplate, ICollection<TKey> ids, string columnName, Func<IQuery, IQuery> applyFilters, bool inCondition = true, bool isReadOnly = false)
		{
			if (ids.Count == 0)
				return new List<TResult>();

			if (ids.Count < MaxSqlParametersCount)
			{
				// sqlQueryTemplate must hold a {0} placeholder where the extra " and ..."
				// condition is inserted, so the template needs a WHERE clause before it.
				IQuery q = session.CreateSQLQuery(string.Format(sqlQueryTemplate, $" and {columnName} {(inCondition ? string.Empty : "not")} in (:ids)"));
				if (applyFilters != null)
					q = applyFilters(q);
				return q.SetParameterList("ids", ids)
						.SetReadOnly(isReadOnly)
						.List<TResult>();
			}

			// As in the criteria overloads, the temp-table branch applies inCondition through
			// EXISTS or NOT EXISTS.
			using (var tempTable = new TempTableWrapper<TKey>(session, "tempIds", ids))
			{
				string condition = $" and {(inCondition ? string.Empty : "not")} exists (SELECT 1 FROM {tempTable.TableName} t WHERE t.id = {columnName})";
				IQuery q = session.CreateSQLQuery(string.Format(sqlQueryTemplate, condition));
				if (applyFilters != null)
					q = applyFilters(q);
				return q.SetReadOnly(isReadOnly)
						.List<TResult>();
			}
		}

		/// <summary>
		/// Метод не использует Criteria API
		/// </summary>
		public static int GetEntitiesCountByIds<TSource, TKey>(this IQueryOver<TSource, TSource> query, ISession session, ICollection<TKey> ids, Expression<Func<TSource, object>> referenceProperty, string columnName)
			where TSource : class
		{
			// There is no empty-list shortcut here: zero ids go into the IN branch.
			if (ids.Count < MaxSqlParametersCount)
			{
				return query.Where(Restrictions.On(referenceProperty).IsIn(ids.ToArrayIfRequired())).RowCount();
			}

			using (var tempTable = new TempTableWrapper<TKey>(session, GetTableNameForType(session, typeof(TSource)), ids))
			{
				var tempTableCriterion = NHibernate.Criterion.Expression.Sql($"exists (SELECT 1 FROM {tempTable.TableName} t WHERE t.id = this_.{columnName})");
				return query.Where(tempTableCriterion).RowCount();
			}
		}

		public static bool ExistsById<TSource>(
			this IQueryOver<TSource, TSource> query,
			Guid id)
			where TSource : BaseEntity
		{
			return query.Where(Restrictions.Eq(IdProperty, id))
				.Select(IdProperty)
				.ReadOnly()
				.SingleOrDefault<Guid>() == id;
		}

		public static bool AtLeastOneExists<TResult>(this IQueryable<TResult> query)
		{
			var result = query.Take(1).SingleOrDefault();
			// A found row that equals default(TResult), such as a zero or an empty Guid, is
			// counted as not existing.
			return result != null && !result.Equals(default(TResult));
		}

		public static bool AtLeastOneExists<TSource, TResult>(this IQueryOver<TSource, TResult> query)
			where TSource : class
		{
			return query.Select(e => 1).Take(1).ReadOnly().SingleOrDefault<int>() == 1;
		}

		public static bool AtLeastOneExists<TSource, TResult>(this QueryOver<TSource, TResult> query, ISession session)
			where TSource : class
		{
			return query.Select(e => 1).Take(1).GetExecutableQueryOver(session).ReadOnly().SingleOrDefault<int>() == 1;
		}

		public static IList<TResult> GetEntitiesByIds<TSource, TResult>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ICollection<Guid> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName,
			bool isReadOnly = false,
			params IProjection[] projections)
			where TSource : class
		{
			return GetEntitiesByIds<TSource, Guid, TResult>(query, session, ids, referenceProperty, columnName, true, isReadOnly, projections);
		}

		public static IList<TSource> GetEntitiesByIds<TSource, TKey>(
			this IQueryOver<TSource, TSource> query,
			ISession session,
			ICollection<TKey> ids,
			Expression<Func<TSource, object>> referenceProperty,
			string columnName)
			where TSource : class
		{
			return GetEntitiesByIds<TSource, TKey, TSource>(query, session, ids, referenceProperty, columnName, true);
		}

		public static int UniqueResultAsInt32(this IQuery query)
		{
			return Convert.ToInt32(query.UniqueResult());
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static IDisposable GetBulkWrapper(this ISession session)
		{
			return new BulkOperationWrapper(session);
		}

		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static IDisposable GetBulkWrapperIfNeeded(this ISession session, int itemsCount)
		{
			// For zero or one item no wrapper is made and null is returned; a using statement
			// accepts null, so callers can always write using (session.GetBulkWrapperIfNeeded(n)).
			return itemsCount <= 1 ? null : new BulkOperationWrapper(session);
		}

		private static IQueryOver<TSource, TSource> ApplyProjections<TSource, TResult>(
			this IQueryOver<TSource, TSource> query, params IProjection[] projections)
			where TSource : class
		{
			if (projections == null)
				return query;

            if (!projections.Any())
                return query;

            query = query.Select(projections);

			// Value-type results take the projected column directly; reference types are filled by
			// alias through AliasToBean, so projection aliases must match property names.
			if (typeof(TResult).IsValueType)
				return query;

			return query.TransformUsing(Transformers.AliasToBean<TResult>());
		}

		public static Dialect GetDialect(this ISession session)
		{
			return ((ISessionFactoryImplementor)session.SessionFactory).Dialect;
		}

		public static bool IsPostgres(this ISession session)
		{
			return ((ISessionFactoryImplementor)session.SessionFactory).Dialect is PostgreSQL83Dialect;
		}

		public static bool IsPostgres()
		{
			return GetDBType() == DbTypes.PostgreSql;
		}

		public static bool IsMsSql(this ISession session)
		{
			return ((ISessionFactoryImplementor)session.SessionFactory).Dialect is MsSql2008Dialect;
		}

		public static bool IsMsSql()
		{
			return GetDBType() == DbTypes.MsSql;
		}

		public static ISqlQueryHelper GetSqlQueryHelper()
		{
			return VendorSpecificFactoryContainer.GetVendorSpecificFactory().GetSqlQueryHelper();
		}

		public static IMetaTablesHelper GetMetaTablesHelper()
		{
			return VendorSpecificFactoryContainer.GetVendorSpecificFactory().GetMetaTablesHelper();
		}

		public static IDdlHelper GetDdlHelper()
		{
			return VendorSpecificFactoryContainer.GetVendorSpecificFactory().GetDdlHelper();
		}

		public static DbTypes GetDBType()
		{
			return GetSqlQueryHelper().DbType;
		}
		
		public static int ExecuteUpdateByParts(this ISessionManager sessionManager, string sql, int batchSize,
			Action<int> reportProgress = null, int? reportStep = null)
		{
			// A zero or negative step would break the modulo test below, so such a step is
			// rejected before any SQL runs.
			if (reportStep != null && reportStep < 1)
				throw new ArgumentException("Report step should be null or greater then zero.", nameof(reportStep));

			int updatedCount;
			int totalUpdated = 0;
			do
			{
				// Each pass runs in its own transaction, and the SQL must use a :batchSize
				// parameter to limit rows per pass. The loop stops at the first pass that affects
				// fewer rows than batchSize; for example, batchSize 500 and 1,200 rows gives
				// passes of 500, 500 and 200.
				updatedCount = sessionManager.CallTransacted(
					session => session.CreateSQLQuery(sql).SetInt32("batchSize", batchSize).ExecuteUpdate());
				totalUpdated += updatedCount;
				// Progress is reported only when the running total is an exact multiple of
				// reportStep. With batchSize 500 and reportStep 1000, reports come at 1,000, 2,000
				// and so on, and a final partial total is not reported.
				if (reportProgress != null && reportStep != null && totalUpdated % reportStep == 0)
					reportProgress(totalUpdated);
			} while (updatedCount == batchSize);

			return totalUpdated;
		}

		/// <summary>
		/// Выбрасывает исключение, если количество параметров запроса больше <see cref="MaxSqlParametersCount"/>.
		/// Преимущество перед <see cref="GetEntitiesByIds{TSource,TKey,TResult}"/> в том, что не требуется
		/// проводить проверку на allowTempTable. Следует применять, если для данного запроса требуется выполнять контроль на кол-во параметров.
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void ThrowIfParametersAmountExceedsLimit<T>(IReadOnlyCollection<T> collectionArgument)
		{
			ThrowIfParametersAmountExceedsLimit(collectionArgument?.Count);
		}

		/// <summary>
		/// Для типа T ожидается примитивный тип или <see cref="Guid"/> (именно все то, что может попасть в запрос IN, а не тип в контейнере в виде сущности, например).
		/// </summary>
		[MethodImpl(MethodImplOptions.AggressiveInlining)]
		public static void ThrowIfParametersAmountExceedsLimit<T>(ICollection<T> collectionArgument)
		{
			// Оставляем единственный метод с интерфейсом <see cref="System.Collections.Generic.IReadOnlyCollection{T}"/>,
			// но т.к. запросы в большинстве своем ожидают <see cref="System.Collections.Generic.ICollection{T}"/>
			// для данного интерфейса предоставлен перевод, дабы лишний раз не приводить тип
			ThrowIfParametersAmountExceedsLimit(collectionArgument?.Count);
		}

		private static void ThrowIfParametersAmountExceedsLimit(int? parametersAmount)
		{
			// A null collection reaches here as a null count and is reported under the caller's
			// argument name.
			if (parametersAmount == null)
				throw new ArgumentNullException("collectionArgument");

			// Exactly MaxSqlParametersCount is still allowed, while the query methods above switch
			// to a temp table already at that count.
			if (parametersAmount > MaxSqlParametersCount)
				throw new ArgumentException(
					$"Too much parameters ({parametersAmount}) for SQL query." +
					$" Not more than {MaxSqlParametersCount} parameters are allowed.", "collectionArgument");
        }

		/// <summary>
		/// Выполняет безопасный запрос по выборке по вхождению в список. Если количество вхождений больше допустимого, то запрос выполняется пакетами допустимого размера <see cref="BatchSizeForSqlInClause"/>.
		/// </summary>
		/// <typeparam name="TIn">Тип элементов входной последовательности</typeparam>
		/// <typeparam name="TResult">Тип результата запроса</typeparam>
		/// <param name="restrictionInValues">Входная последовательность</param>
		/// <param name="queryMethodWithRestrictionIN">Метод выполнения запроса по выборке, метод должен обязательно поддерживать пакетные запросы</param>
		/// <returns>Результат выполнения запроса по выборке</returns>
		public static IList<TResult> ApplyRestrictionInSafe<TIn, TResult>(this ICollection<TIn> restrictionInValues, Func<ICollection<TIn>, IList<TResult>> queryMethodWithRestrictionIN)
		{
			if (restrictionInValues.Count <= BatchSizeForSqlInClause)
			{
				return queryMethodWithRestrictionIN(restrictionInValues);
			}

			List<TResult> result = new List<TResult>(restrictionInValues.Count);
			// Inputs over BatchSizeForSqlInClause are split into chunks of 1000, so 2,500 values
			// give three calls with 1000, 1000 and 500. queryMethodWithRestrictionIN must accept
			// any chunk, and results are concatenated in chunk order.
			for (int skip = 0; skip < restrictionInValues.Count; skip += BatchSizeForSqlInClause)
			{
				var batch = restrictionInValues.Skip(skip).Take(BatchSizeForSqlInClause).ToArray();
				result.AddRange(queryMethodWithRestrictionIN(batch));
			}

			return result;
		}

		/// <summary>
		/// Выполняет безопасный запрос по выборке по вхождению в список. Если количество вхождений больше допустимого, то запрос выполняется пакетами допустимого размера <see cref="BatchSizeForSqlInClause"/>.
		/// </summary>
		/// <typeparam name="TIn">Тип элементов входной последовательности</typeparam>
		/// <typeparam name="TKey">Тип ключей результирующей последовательности</typeparam>
		/// <typeparam name="TValue">Тип значений результирующей последовательности</typeparam>
		/// <param name="restrictionInValues">Входная последовательность</param>
		/// <param name="queryMethodWithRestrictionIN">Метод выполнения запроса по выборке, метод должен обязательно поддерживать пакетные запросы</param>
		/// <returns>Результат выполнения запроса по выборке</returns>
		public static IDictionary<TKey, TValue> ApplyRestrictionInSafe<TIn, TKey, TValue>(this ICollection<TIn> restrictionInValues, Func<ICollection<TIn>, IEnumerable<KeyValuePair<TKey, TValue>>> queryMethodWithRestrictionIN)
		{
			// Считаем размер выделяемой памяти с большим запасом — разные Id фирм из одного холдинга могут одинаково называть документы,
			// и в запрос в этом случае попадут пары FirmId—DocumentNumber с одинаковыми ключами.
			Dictionary<TKey, TValue> result = new Dictionary<TKey, TValue>(restrictionInValues.Count);
			if (restrictionInValues.Count <= BatchSizeForSqlInClause)
			{
				result.AddRange(queryMethodWithRestrictionIN(restrictionInValues));
				return result;
			}
			
			for (int skip = 0; skip < restrictionInValues.Count; skip += BatchSizeForSqlInClause)
			{
				var batch = restrictionInValues.Skip(skip).Take(BatchSizeForSqlInClause).ToArray();
				// Pairs from all batches are merged into one dictionary through AddRange.
				result.AddRange(queryMethodWithRestrictionIN(batch));
			}

			return result;
		}

		/// <summary>
		/// Выполняет безопасный запрос на обновление по вхождению в список. Если количество вхождений больше допустимого, то запрос выполняется пакетами допустимого размера <see cref="BatchSizeForSqlInClause"/>.
		/// </summary>
		/// <typeparam name="TIn">Тип элементов входной последовательности</typeparam>
		/// <param name="restrictionInValues">Входная последовательность</param>
		/// <param name="queryMethodWithRestrictionIN">Метод выполнения запроса по выборке, метод должен обязательно поддерживать пакетные запросы</param>
		/// <returns>Результат выполнения запроса по выборке</returns>
		public static int ApplyRestrictionInSafe<TIn>(this ICollection<TIn> restrictionInValues, Func<ICollection<TIn>, int> queryMethodWithRestrictionIN)
		{
			if (restrictionInValues.Count <= BatchSizeForSqlInClause)
			{
				return queryMethodWithRestrictionIN(restrictionInValues);
			}

			int result = 0;
			for (int skip = 0; skip < restrictionInValues.Count; skip += BatchSizeForSqlInClause)
			{
				var batch = restrictionInValues.Skip(skip).Take(BatchSizeForSqlInClause).ToArray();
				// The affected-row counts from all batches are summed into one total.
				result += queryMethodWithRestrictionIN(batch);
			}

			return result;
		}

		private sealed class StatelessPersistentListForInsert<T> : PersistentGenericList<T>
		{
			public StatelessPersistentListForInsert(ISessionImplementor session, IList<T> list) : base(session, list)
			{
			}

			/// <summary>
			/// Every element is reported as needing insertion, so InsertRows writes all child rows
			/// regardless of any snapshot state.
			/// </summary>
			public override bool NeedsInserting(object entry, int i, IType elemType)
			{
				return true;
			}

			public override object GetIdentifier(object entry, int i)
			{
			    // Entities with a Guid id supply it directly as the row identifier; other entries
			    // use the base list logic.
			    if (entry is IIdEntity<Guid> withGuidId)
			        return withGuidId.Id;

			    return base.GetIdentifier(entry, i);
			}
		}

		private sealed class BulkOperationWrapper : IDisposable
		{
			private readonly ISession session;
			private bool disposed;

			public BulkOperationWrapper(ISession session)
			{
				this.session = session;
				// Entering bulk mode and disabling flush-after-change and logging must be undone
				// together in Dispose, so the wrapper has to be disposed, typically with a using
				// block.
				session.EnterBulkOperation();
				session.SetFlushAfterChangeEnabled(enabled: false);
				session.SetLogOnAddOrUpdateEnabled(enabled: false);
			}

			public void Dispose()
			{
				// A second Dispose must do nothing, because another ExitBulkOperation would lower
				// the counter below what the enclosing wrappers expect.
				if (disposed)
					return;
				disposed = true;
				try
				{
					// The flush runs inside try so that bulk mode is left even when the flush
					// throws; otherwise the session would stay with flush-after-change and logging
					// disabled.
					session.Flush();
				}
				finally
				{
					if (session.ExitBulkOperation() == 0)
					{
						session.SetFlushAfterChangeEnabled(enabled: true);
						// Bulk mode is counted, so nested wrappers are allowed: only the outermost
						// exit, when the count returns to zero, turns flush-after-change and
						// add/update logging back on. An inner wrapper leaves them off for the
						// enclosing one.
						session.SetLogOnAddOrUpdateEnabled(enabled: true);
					}
				}
			}
		}
	}
}
