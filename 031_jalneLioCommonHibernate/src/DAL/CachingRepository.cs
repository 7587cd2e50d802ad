/*
 * Wraps another repository of Guid-keyed entities and keeps all entities of the type in an
 * in-memory dictionary, loaded in full from the wrapped repository on first use. Writes go to the
 * wrapped repository first and are then mirrored into the dictionary. Reads are answered from the
 * dictionary, and single-id lookups fall back to the wrapped repository on a miss. One dictionary
 * is shared by every caller of an instance; it is built under a lock and rebuilt after Reset.
 * Differences between cache and store are logged, or thrown once warnings are switched to
 * exceptions.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Service.Contracts.Common;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Hibernate.DAL
{
	public class CachingRepository<T> : ICachingRepository, IRepository<T> where T : class, IEntity
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CachingRepository<T>), "DAL");
		private static readonly string EntityName = typeof(T).Name;
		/// <summary>
		/// The doubled braces leave a literal {0} after interpolation, which LogWarning fills with
		/// the entity id through string.Format.
		/// </summary>
		private readonly string shouldHaveBeenFound = $"The entity is not found in the cache but should be: {EntityName} ({{0}})";
		private readonly string shouldHaveBeenAdded = $"The entity has been updated in cache but should have been added: {EntityName} ({{0}})";
		private readonly string shouldHaveBeenUpdated = $"The entity has been added in cache but should have been updated: {EntityName} ({{0}})";

		/// <summary>
		/// Stays null until the first GetCache call, and is only read while cacheInitialized is
		/// true.
		/// </summary>
		private ConcurrentDictionary<Guid, T> cachedEntitiesDictionary;
		/// <summary>
		/// Volatile so that the unlocked check in GetCache sees a flag set by another thread's
		/// locked build.
		/// </summary>
		private volatile bool cacheInitialized;
		private readonly object cachedEntitiesLock = new object();
		private readonly IRepository<T> repository;

		/// <summary>
		/// Computed once here, so IsDeleted and GetByIdsInternal skip the cast for types without
		/// logical deletion.
		/// </summary>
		private readonly bool entityImplementsIDeletable;

		/// <summary>
		/// Set only through UseExceptionsOnWarnings; it makes LogWarning throw instead of log.
		/// </summary>
		private bool throwExceptionOnWarnings;

		public CachingRepository(IRepository<T> repository)
		{
			cacheInitialized = false;
			this.repository = repository;
			entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));
		}

		public virtual TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			repository.Add(session, entity);
			// Null from GetCache means this call just loaded the dictionary from the store after
			// the write, so nothing is mirrored. An id that is already cached is overwritten, with
			// a warning, because an add expects to find none.
			GetCache(session, true)?.AddOrUpdate(entity.Id, id => entity, (id, e) =>
			{
				LogWarning(shouldHaveBeenAdded, id);
				return entity;
			});
			
			return entity;
		}

		public virtual async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T
		{
			await repository.AddAsync(session, entity);
			GetCache(session, true)?.AddOrUpdate(entity.Id, id => entity, (id, e) =>
			{
				LogWarning(shouldHaveBeenAdded, id);
				return entity;
			});
			
			return entity;
		}

		public virtual void Update(ISession session, T entity)
		{
			repository.Update(session, entity);
			// This is the inverse of Add: a missing id is inserted with a warning, and a present
			// one is replaced silently.
			GetCache(session, true)?.AddOrUpdate(entity.Id, id =>
			{
				LogWarning(shouldHaveBeenUpdated, id);
				return entity;
			}, (id, e) => entity);
		}

		public virtual async Task UpdateAsync(ISession session, T entity)
		{
			await repository.UpdateAsync(session, entity);
			GetCache(session, true)?.AddOrUpdate(entity.Id, id =>
			{
				LogWarning(shouldHaveBeenUpdated, id);
				return entity;
			}, (id, e) => entity);
		}

		public virtual void Remove(ISession session, T entity)
		{
			repository.Remove(session, entity);
			// TryRemove ignores ids that are not in the cache.
			GetCache(session, true)?.TryRemove(entity.Id, out var _);
		}

		public void Remove(ISession session, Guid entityId)
		{
			repository.Remove(session, entityId);
			GetCache(session, true)?.TryRemove(entityId, out var _);
		}

		public virtual async Task RemoveAsync(ISession session, T entity)
		{
			await repository.RemoveAsync(session, entity);
			GetCache(session, true)?.TryRemove(entity.Id, out var _);
		}

		public int RemoveBatch(ISession session, T[] entities)
		{
			foreach (var entity in entities)
			{
				Remove(session, entity);
			}
			// The count is the input length, not a number reported by the store.
			return entities.Length;
		}

		public int RemoveBatch(ISession session, ICollection<Guid> ids)
		{
			foreach (var id in ids)
			{
				// Each entity is loaded through the cache, or the store on a miss, and then
				// removed through the entity overload.
				Remove(session, GetById(session, id));
			}
			return ids.Count;
		}

		public T GetById(ISession session, Guid id)
		{
			var entity = TryGetFromCacheOrRepository(session, id);
			Repository<T, Guid>.ValidateEntityFound(entity, "{0} with id {1} not found", null, EntityName, id);
			return entity;
		}

		public TSubType GetById<TSubType>(ISession session, Guid id) where TSubType : class, T
		{
			var entity = GetById(session, id);
			// A cached entity of another subtype is not returned. Null goes to ValidateEntityFound
			// with the type-mismatch message instead.
			if (entity is TSubType typedEntity)
			{
				return typedEntity;
			}
			return Repository<T, Guid>.ValidateEntityFound<TSubType>(null, "{0} with id {1} exists but does not match the type {2}", null, EntityName, id, typeof(TSubType).Name);
		}

		public T TryGetById(ISession session, Guid id)
		{
			return TryGetFromCacheOrRepository(session, id);
		}

		public bool TryGetById(ISession session, Guid id, out T entity)
		{
			entity = TryGetById(session, id);
			return entity != null;
		}

		public T TryGetById(ISession session, Guid id, bool includeDeleted)
		{
			var entity = TryGetFromCacheOrRepository(session, id);
			// IsDeleted is false for types without ILogicallyDeletable, so includeDeleted only
			// matters for those types.
			if (entity != null && (includeDeleted || !IsDeleted(entity)))
			{
				return entity;
			}
			return null;
		}

		public bool TryGetById(ISession session, Guid id, bool includeDeleted, out T entity)
		{
			entity = TryGetById(session, id, includeDeleted);
			return entity != null;
		}

		public TResult TryGetById<TResult>(ISession session, Guid id, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null)
		{
			throw new NotImplementedException("This method should not be used for Caching repositories.");
		}

		public T GetFirstOrDefault(ISession session)
		{
			// On an empty cache, FirstOrDefault yields a default pair whose Value is null.
			// Otherwise it yields an entry in no defined order.
			return GetCache(session).FirstOrDefault().Value;
		}

		public bool Exists(ISession session, Type entityType, Guid id)
		{
			return Exists(session, id);
		}

		public bool Exists(ISession session, Guid id)
		{
			return TryGetFromCacheOrRepository(session, id) != null;
		}

		public IList<T> GetByIds(ISession session, IEnumerable<Guid> ids, bool includeDeleted)
		{
			return GetByIdsInternal(session, ids, includeDeleted);
		}

		public IList<T> GetByIds(ISession session, ICollection<Guid> ids, bool includeDeleted)
		{
			return GetByIdsInternal(session, ids, includeDeleted);
		}

		public IList<TResult> GetByIds<TResult>(ISession session, ICollection<Guid> ids, bool includeDeleted, IProjection selectProjection, Action<IQueryOver<T, T>> modifyQuery = null, bool isReadOnly = false)
		{
			throw new NotImplementedException("This method should not be used for Caching repositories.");
		}

		public T GetByIdWithLock(ISession session, Guid id)
		{
			throw new NotSupportedException();
		}

		public int GetCount(ISession session)
		{
			return GetCache(session).Count;
		}

		public ICollection<T> GetAll(ISession session)
		{
			// ToArray copies the values, so callers get a snapshot that later cache changes do not
			// alter.
			return GetCache(session).Values.ToArray();
		}

		public ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T
		{
			return GetCache(session).Values.OfType<TSubType>().ToList();
		}

		public ISet<Guid> GetNotExistsIds(ISession session, ISet<Guid> checkedIds)
		{
			throw new NotSupportedException();
		}

		public bool AtLeastOneExists(ISession session)
		{
			return GetCount(session) > 0;
		}

		/// <summary>
		/// This only clears the flag. The next GetCache reloads everything from the wrapped
		/// repository and replaces the dictionary.
		/// </summary>
		public void Reset()
		{
			lock (cachedEntitiesLock)
			{
				cacheInitialized = false;
			}
		}

		public Type GetEntityType()
		{
			return typeof(T);
		}

		internal void UseExceptionsOnWarnings()
		{
			throwExceptionOnWarnings = true;
		}

		internal T TryGetFromCache(Guid id)
		{
			// This never loads anything: before the first GetCache it returns null even for ids
			// that are stored.
			return cacheInitialized && cachedEntitiesDictionary.TryGetValue(id, out var entity) ? entity : default(T);
		}

		private IList<T> GetByIdsInternal(ISession session, IEnumerable<Guid> ids, bool includeDeleted)
		{
			// A collection is reused as is so its Count can be read without enumerating it again;
			// any other sequence is materialized once.
			var idsArray = (ids as ICollection<Guid>) ?? ids.ToArray();

			var result = new List<T>(idsArray.Count);
			if (idsArray.Count == 0)
			{
				return result;
			}
			var notFoundCount = 0;
			var checkDeleted = !includeDeleted && entityImplementsIDeletable;
			var cache = GetCache(session);
			// Only the cache is consulted here, unlike single-id reads. For example, ids a, b and
			// c, where b is not cached and c is deleted, with includeDeleted false, give [a] and
			// one warning with a count of 1.
			foreach (var id in idsArray)
			{
				if (!cache.TryGetValue(id, out var entity))
				{
					notFoundCount++;
				}
				else if (!checkDeleted || !IsDeleted(entity))
				{
					result.Add(entity);
				}
			}
			if (notFoundCount > 0)
			{
				Log.Warn($"The {notFoundCount} entities {EntityName} are not found in the cache");
			}
			return result;
		}
		
		/// <summary>
		/// returnNullOnInitCache tells writers that this call built the dictionary from a load made
		/// after their store write, so they skip mirroring it.
		/// </summary>
		protected ConcurrentDictionary<Guid, T> GetCache(ISession session, bool returnNullOnInitCache = false)
		{
			if (cacheInitialized)
			{
				return cachedEntitiesDictionary;
			}
			lock (cachedEntitiesLock)
			{
				// The flag is checked again inside the lock so that threads which waited do not
				// load a second time.
				if (cacheInitialized)
				{
					return cachedEntitiesDictionary;
				}
				// ToDictionary throws on duplicate ids; the flag then stays false, and a later
				// call retries the load.
				var dictionary = repository.GetAll(session).ToDictionary(e => e.Id, e => e);
				cachedEntitiesDictionary = new ConcurrentDictionary<Guid, T>(dictionary);
				cacheInitialized = true;
				return returnNullOnInitCache ? null : cachedEntitiesDictionary;
			}
		}

		private bool IsDeleted(T entity)
		{
			return entityImplementsIDeletable && ((ILogicallyDeletable) entity).IsDeleted;
		}

		private T TryGetFromCacheOrRepository(ISession session, Guid id)
		{
			if (GetCache(session).TryGetValue(id, out var entity))
			{
				return entity;
			}
			entity = repository.TryGetById(session, id);
			if (entity == null)
			{
				return null;
			}
			// A cache miss that the store can satisfy means the cache is stale. With exceptions
			// enabled, this throws before anything is cached.
			LogWarning(shouldHaveBeenFound, id);
			// If another thread cached the id in the meantime, its entry wins and is returned.
			return GetCache(session).AddOrUpdate(entity.Id, _ => entity, (_, cachedEntity) => cachedEntity);
		}

		private void LogWarning(string format, params object[] args)
		{
			if (throwExceptionOnWarnings)
			{
				// In Add and Update this happens after the wrapped repository's write, so the
				// store change has already been made.
				throw new ApplicationException(string.Format(format, args));
			}
			Log.WarnFormat(format, args);
		}

	}
}
