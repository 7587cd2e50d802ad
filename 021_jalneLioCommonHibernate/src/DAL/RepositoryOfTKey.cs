using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate.Exceptions;
using jalneLio.Common.Hibernate.Helpers;
using jalneLio.Common.Logging;
using jalneLio.Common.Utils.Helpers;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Linq;
using NHibernate.Transform;

namespace jalneLio.Common.Hibernate.DAL
{
	/// <summary>
	/// Базовый репозиторий.
	/// Гетерогенный тип сущности, потомки могут менять тип сущности, чтобы получить более конкретный тип сущности, но при этом
	/// нужно указывать первый параметр дженерика. Так как метод GetById возвращает класс T в not null, то конкретизированный репозиторий
	/// будет выбрасывать исключения, если в реальности в БД находится объект совсем другого класса с тем же ключом.
	/// </summary>
	/// <typeparam name="T">Интерфейс сущности</typeparam>
	/// <typeparam name="TKey">Ключ сущности, пользоваться любым типом ключа запрещено - говорим, а не кодим</typeparam>
	public class Repository<T, TKey> : IRepository<T, TKey> where T : class, IEntity<TKey> where TKey : struct
	{
		/// <summary>
		/// Shared by all repositories of the same T and TKey. It projects Id through IIdEntity so
		/// that it works in QueryOver restrictions.
		/// </summary>
		protected static readonly IProjection IdProperty =
			Projections.Property<T>(e => (object)((IIdEntity<TKey>)e).Id);
		protected static readonly IProjection RevisionProperty =
			Projections.Property<IRevisionEntity>(e => (object)((IRevision)e).Revision);

		protected readonly ILog Log;
		/// <summary>
		/// Computed once per repository instance; GetByIds reads it to decide whether to filter out
		/// logically deleted rows.
		/// </summary>
		private readonly bool entityImplementsIDeletable = typeof (ILogicallyDeletable).IsAssignableFrom(typeof (T));

		public Repository()
		{
			Log = DaldeZaLogManager.GetLogger(GetType());
		}

		public virtual Type GetEntityType()
		{
			return typeof(T);
		}

		/// <summary>
		/// Добавляет объект, только если объекта с таким ключом ещё нет.
		/// </summary>
		/// <param name="entity">Добавляемая сущность</param>
		/// <param name="session"> </param>
		/// <returns>Сущность с присвоенным Id (если сохранение не было выполнено, то возвращается Id сущности, который был до вызова метода)</returns>
		public TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.Debug(string.Format("Entity {0} add requested.", entity));
			}
			// The id must be set before SaveEntity, so that the save and the returned entity both
			// carry it. An id that is already present is kept.
			entity.GenerateIdIfEmpty();

			SaveEntity(session, entity);
			return entity;
		}

		/// <summary>
		/// Добавляет объект, только если объекта с таким ключом ещё нет.
		/// </summary>
		/// <param name="entity">Добавляемая сущность</param>
		/// <param name="session"> </param>
		/// <returns>Сущность с присвоенным Id (если сохранение не было выполнено, то возвращается Id сущности, который был до вызова метода)</returns>
		public async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.DebugFormat("Entity {0} add requested.", entity);
			}
			entity.GenerateIdIfEmpty();

			await SaveEntityAsync(session, entity);
			return entity;
		}

		/// <summary>
		/// Обновляет существующую сущность,
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="session"> </param>
		public void Update(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.Debug(string.Format("Entity {0} update requested.", entity));
			}
			UpdateEntity(session, entity);
		}

		/// <summary>
		/// Обновляет существующую сущность,
		/// </summary>
		/// <param name="entity"></param>
		/// <param name="session"> </param>
		public async Task UpdateAsync(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.DebugFormat("Entity {0} update requested.", entity);
			}
			await UpdateEntityAsync(session, entity);
		}

		protected virtual void UpdateEntity(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			session.Update(entity);
			// Changes are flushed immediately only when the session enables it; otherwise they
			// reach the database at the session's next flush or commit.
			if (session.GetFlushChangeEnabled())
			{
				session.Flush();
			}
			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.Debug(string.Format("Updated {0} with id {1}: {2}", entity.GetType().Name, entity.Id, entity));
			}
		}

		protected virtual async Task UpdateEntityAsync(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			await session.UpdateAsync(entity);
			if (session.GetFlushChangeEnabled())
			{
				await session.FlushAsync();
			}
			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.DebugFormat("Updated {0} with id {1}: {2}", entity.GetType().Name, entity.Id, entity);
			}
		}

		protected virtual void SaveEntity(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			session.Save(entity);
			// OnCreated runs after Save has registered the entity in the session, but before any
			// flush, so its changes join the same flush.
			entity.OnCreated(session);
			if (session.GetFlushChangeEnabled())
			{
				session.Flush();
			}
			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.Debug(string.Format("Saved {0} with id {1}: {2}", entity.GetType().Name, entity.Id, entity));
			}
		}

		protected virtual async Task SaveEntityAsync(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			await session.SaveAsync(entity);
			entity.OnCreated(session);
			if (session.GetFlushChangeEnabled())
			{
				await session.FlushAsync();
			}
			if (session.GetLogOnAddOrUpdateEnabled())
			{
				Log.DebugFormat("Saved {0} with id {1}: {2}", entity.GetType().Name, entity.Id, entity);
			}
		}

		/// <summary>
		/// Удаляет отдельную сущность
		/// </summary>
		/// <param name="session"> </param>
		/// <param name="entity">Сущность, которую нужно удалить.</param>
		public virtual void Remove(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (session.GetLogOnDeleteEnabled())
			{
				Log.Debug(string.Format("Repository for {0} requested to remove entity {1} in current session.", typeof(T).Name, entity));
			}
			session.Delete(entity);
			if (session.GetFlushChangeEnabled())
			{
				session.Flush();
			}
		}

		/// <summary>
		/// Удаляет отдельную сущность
		/// </summary>
		/// <param name="session"> </param>
		/// <param name="entity">Сущность, которую нужно удалить.</param>
		public virtual async Task RemoveAsync(ISession session, T entity)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// Unlike Remove, this logs without checking GetLogOnDeleteEnabled.
			Log.DebugFormat("Repository for {0} requested to remove entity {1} in current session.", typeof(T).Name, entity);
			await session.DeleteAsync(entity);
			if (session.GetFlushChangeEnabled())
			{
				await session.FlushAsync();
			}
		}

		/// <summary>
		/// Удаляет множество сущностей по их Id <b>без обратной связи в кэш</b>
		/// </summary>
		/// <param name="session"></param>
		/// <param name="entities">Идентификатор сущностей, которые нужно удалить.</param>
		public virtual void RemoveBatch(ISession session, T[] entities)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// Ids are gathered before logging and deleting, so a null entities array throws here,
			// before any deletion. An empty array still sends the delete query, which matches no
			// rows.
			var ids = entities.Select(e => e.Id).ToArray();
			if (session.GetLogOnDeleteEnabled())
			{
				Log.Debug(string.Format("Repository for {0} requested to remove entities {1} in current session.", typeof(T).Name, ids));
			}
			// This is a bulk delete run in the database. It does not load the entities, so
			// session-level hooks and the cache do not see the removal of these objects.
			session.Query<T>()
				.Where(e => ids.Contains(e.Id))
				.Delete()
				;
			if (session.GetFlushChangeEnabled())
			{
				session.Flush();
			}
		}

		/// <summary>
		/// Загружает сущность по идентификатору.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">Идентификатор сущности.</param>
		public T GetById(ISession session, TKey id)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// session.Get returns null for a missing row rather than a proxy, so the check below
			// can turn absence into a DataAccessException.
			var instance = session.Get<T>(id);
			ValidateEntityFound(instance,
				"{0} with id {1} not found", null, typeof(T), id);

			return instance;
		}

		/// <summary>
		/// Загружает сущность по идентификатору.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">Идентификатор сущности.</param>
		public T TryGetById(ISession session, TKey id)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// Returns null when no entity with this id exists.
			return session.Get<T>(id);
		}

		/// <summary>
		/// Проверяет сущность по идентификатору на её существование.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">Идентификатор сущности.</param>
		public bool Exists(ISession session, Type entityType, TKey id)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			string sqlTemplate;
			// The existence check is written in two SQL dialects. Both return 1 or 0, so
			// UniqueResult<int> compared with 1 works for either one.
			if (session.IsPostgres())
			{
				sqlTemplate =
					"SELECT CASE WHEN EXISTS(select 1 from {0} where id=:id) " +
					"THEN 1 ELSE 0 END";
			}
			else
			{
				sqlTemplate = "if exists (select 1 from {0} where id=:id) select 1 else select 0";
			}

			// The table name comes from the mapping of entityType, not T, so this overload can
			// check any mapped type whose key column is named id.
			var sql = string.Format(sqlTemplate, session.GetTableNameForType(entityType));
			var result = session.CreateSQLQuery(sql).SetParameter("id", id).UniqueResult<int>() == 1;
			return result;
		}

		/// <summary>
		/// Проверяет сущность по идентификатору на её существование.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="id">Идентификатор сущности.</param>
		public bool Exists(ISession session, TKey id)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// AtLeastOneExists checks for any match, so only existence matters here, not how many
			// rows there are.
			return session.QueryOver<T>().Where(Restrictions.Eq(IdProperty, id)).AtLeastOneExists();
		}

		/// <summary>
		/// Загружает сущности по идентификаторам.
		/// Если какой-либо из элементов не найден - его результирующее значение будет null.
		/// Не найденные элементы не генерируют экзепшн при подгрузке прокси, если прокси-объект подгружается в рамках той же сессии, в которой выполняется этот метод.
		/// </summary>
		/// <param name="ids">Идентификаторы для загрузки сущностей.</param>
		/// <param name="session"></param>
		/// <param name="includeDeleted">Включать в выборку удаленные записи</param>
		public virtual HashSet<T> GetByIds(ISession session, IEnumerable<TKey> ids, bool includeDeleted)
		{
			// The keys are copied into a set first, so duplicate ids are queried once, and the
			// result is a set with no repeated entities.
			return new HashSet<T>(GetByIds(session, new HashSet<TKey>(ids), includeDeleted));
		}

		/// <summary>
		/// Загружает сущности по идентификаторам.
		/// Если какой-либо из элементов не найден - его результирующее значение будет null.
		/// Не найденные элементы не генерируют экзепшн при подгрузке прокси, если прокси-объект подгружается в рамках той же сессии, в которой выполняется этот метод.
		/// </summary>
		/// <param name="ids">Идентификаторы для загрузки сущностей.</param>
		/// <param name="session"></param>
		/// <param name="includeDeleted">Включать в выборку удаленные записи</param>
		public virtual IList<T> GetByIds(ISession session, HashSet<TKey> ids, bool includeDeleted)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			if (ids == null)
			{
				throw new ArgumentNullException("ids");
			}

			Log.Debug(string.Format("Entities {0} requested by ids.", typeof(T)));

			// An empty key set returns an empty list without touching the database.
			if (ids.Count == 0)
			{
				return new List<T>();
			}

			IQueryOver<T, T> entityQuery = session.QueryOver<T>();
			// The deletion filter is applied only when T implements ILogicallyDeletable; for other
			// types includeDeleted has no effect.
			if (entityImplementsIDeletable && !includeDeleted)
			{
				entityQuery = entityQuery.Where(HibernateUtil.GetDeletionCriterion(null, false));
			}

			return entityQuery.GetEntitiesByIdSet(
				session, ids,
				e => (object) e.Id);
		}

		/// <summary>
		/// Загружает все сущности данного типа.
		/// </summary>
		/// <param name="session"></param>
		public ICollection<T> GetAll(ISession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			return session.QueryOver<T>().List();
		}

		/// <summary>
		/// Возвращает множество Ids из <paramref name="checkedIds"/>, для которых не существует сущностей.
		/// Работает через временную таблицу.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="checkedIds">Множество проверяемых ключей</param>
		/// <returns>Ids сущностей, которых не существует в базе</returns>
		public ISet<TKey> GetNotExistsIds(ISession session, ISet<TKey> checkedIds)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// The temp table lives only inside this using block and is dropped on dispose, so the
			// query must run and be fully listed before the block ends.
			using (var tempIdsTable = new TempTableWrapper<TKey>(session, MethodBase.GetCurrentMethod().Name, checkedIds))
			{
				// Rows of the temp table with no matching entity row come back with a null entity
				// Id; those temp-table ids are the keys that do not exist. Duplicates in the input
				// cannot occur because checkedIds is a set.
				var query = string.Format(@"
SELECT tmpTable.Id FROM {0} entityTable
RIGHT JOIN {1} tmpTable ON tmpTable.id = entityTable.Id
WHERE entityTable.Id IS NULL", session.GetTableNameForType(typeof(T)), tempIdsTable.TableName);
				var notExistsIds = session.CreateSQLQuery(query).List<TKey>();
				return new HashSet<TKey>(notExistsIds);
			}
		}

		/// <summary>
		/// Проверяет, существует ли сущность с заданным ключом.
		/// Если нет - кидает DataAccessException с сообщением entityDescription. Если есть - возвращает его
		/// </summary>
		/// <typeparam name="TEntity"></typeparam>
		/// <param name="entity">Проверяемая сущность</param>
		/// <param name="frontMessage"></param>
		/// <param name="errorMessage">Сообщение об ошибке</param>
		/// <param name="p">Параметры для форматирования сообщений об ошибке</param>
		/// <returns></returns>
		public static TEntity ValidateEntityFound<TEntity>(TEntity entity, string errorMessage, string frontMessage, params object[] p)
			where TEntity : class, IEntity<TKey>
		{
			// Both messages are formatted with the same parameters p; for a null entity the
			// exception carries the internal text and the front text.
			if (entity == null)
			{
				throw new DataAccessException(Util.GetMessage(errorMessage, p), Util.GetMessage(frontMessage, p));
			}
			return entity;
		}

		protected static string EscapeLike(string text)
		{
			// The backslash is escaped first so that escapes added for %, [, ] and _ are not
			// doubled. The result is also trimmed, and null passes through as null.
			return text == null ? null : text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("[", "\\[").Replace("]", "\\]").Replace("_", "\\_").Trim();
		}

		public T GetByIdWithLock(ISession session, TKey id)
		{
			var entity = TryGetByIdWithLock(session, id);
			ValidateEntityFound(entity,
				"{0} with id {1} not found", null, typeof(T), id);

			return entity;
		}

		public int GetCount(ISession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			var queryOver = session.QueryOver<T>();
			var count = queryOver.RowCount();
			return count;
		}

		/// <summary>
		/// On Postgres the row itself is locked through LockMode.Upgrade; otherwise a named lock of
		/// the form "TypeName_id" is taken first and the row is read plainly. For example, an
		/// entity type Order with id 5 gives the name "Order_5". Every caller that locks the same
		/// entity must build the same name for the named lock to serialize them.
		/// </summary>
		protected T TryGetByIdWithLock(ISession session, TKey id)
		{
			string name = typeof(T).Name + "_" + id;
			var stopwatch = Stopwatch.StartNew();
			T instance;
			if (session.IsPostgres())
			{
				instance = session.Get<T>(id, LockMode.Upgrade);
			}
			else
			{
				session.Lock(name);
				instance = session.Get<T>(id);
				if (instance != null)
					session.Refresh(instance);
			}
			// Only slow acquisitions are logged: anything over 200 ms, such as 350 ms, gives a
			// warning, while 200 ms or less stays silent.
			long elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
			if (elapsedMilliseconds > 200)
				Log.Warn(string.Format("SLOW: Acquiring lock for {0} took {1} ms", name, elapsedMilliseconds));
			return instance;
		}
	}

	public class RevisionRepository<T> : Repository<T>, IRevisionRepository<T>
		where T : class, IRevisionEntity
	{
		public long GetMaxRevision(ISession session)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			return RevisionHelper.GetMaxRevision<T>(session);
		}

		public ICollection<T> GetByMaxKnownRevision(ISession session, long maxKnownRevision)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			// A negative revision means the caller knows nothing yet, so every entity is returned.
			// A value of 0 or more returns only rows with a strictly greater revision; for
			// example, 10 returns revisions 11 and up.
			if (maxKnownRevision >= 0)
			{
				var result = session.QueryOver<T>()
					.Where(Restrictions.Gt(RevisionProperty, maxKnownRevision))
					.List();

				return result;
			}
			return GetAll(session);
		}

		protected IList<TResult> GetByMaxKnownRevisionWithProjections<TResult>(ISession session, long maxKnownRevision, IProjection selectProjection)
		{
			if (session == null)
			{
				throw new ArgumentNullException("session");
			}

			var query = session.QueryOver<T>()
				.Select(selectProjection);

			// Same rule as GetByMaxKnownRevision: a negative revision means no filter. The
			// projection aliases must match TResult property names for AliasToBean to fill them.
			if (maxKnownRevision >= 0)
			{
				query = query.Where(Restrictions.Gt(RevisionProperty, maxKnownRevision));
			}

			return query
				.TransformUsing(Transformers.AliasToBean<TResult>())
				.List<TResult>();
		}
	}
}
