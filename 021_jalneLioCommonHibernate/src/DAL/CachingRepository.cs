/*
 * Wraps another repository with an in-memory cache of all entities of one type, keyed by Id. Every
 * operation first calls InitCache, which loads the whole table once through the inner repository's
 * GetAll. Writes go to the inner repository first and change the cache only if that call does not
 * throw. Reads are answered from the cache; some of them fall back to the inner repository on a
 * miss, and each miss is logged. Reset empties the cache, so the next call reloads it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
	public class CachingRepository<T> : ICachingRepository, IRepository<T>
		where T: class, IEntity
	{
		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(CachingRepository<T>));

		private bool initialized;

		private readonly IRepository<T> repository;

		protected IDictionary<Guid, T> CachedEntities = new ConcurrentDictionary<Guid, T>();

		/// <summary>
		/// Depends only on T, and lets GetByIds leave out logically deleted entities.
		/// </summary>
		private readonly bool entityImplementsIDeletable = typeof(ILogicallyDeletable).IsAssignableFrom(typeof(T));

		public CachingRepository(IRepository<T> repository)
		{
			this.repository = repository;
		}

		public virtual async Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity)
			where TSubClass : T
		{
			InitCache(session);
			var addedEntity = await repository.AddAsync(session, entity);
			CachedEntities[addedEntity.Id] = addedEntity;
			return addedEntity;
		}

		public virtual void Update(ISession session, T entity)
		{
			InitCache(session);
			repository.Update(session, entity);
			CachedEntities[entity.Id] = entity;
		}

		public virtual async Task UpdateAsync(ISession session, T entity)
		{
			InitCache(session);
			await repository.UpdateAsync(session, entity);
			CachedEntities[entity.Id] = entity;
		}

		public virtual void Remove(ISession session, T entity)
		{
			InitCache(session);
			repository.Remove(session, entity);
			CachedEntities.Remove(entity.Id);
		}

		public virtual async Task RemoveAsync(ISession session, T entity)
		{
			InitCache(session);
			await repository.RemoveAsync(session, entity);
			CachedEntities.Remove(entity.Id);
		}

		public void RemoveBatch(ISession session, T[] entities)
		{
			InitCache(session);
			foreach(var entity in entities)
			{
				repository.Remove(session, entity);
				CachedEntities.Remove(entity.Id);
			}
		}

		public T GetById(ISession session, Guid id)
		{
			InitCache(session);
			if (CachedEntities.TryGetValue(id, out var entity))
			{
				return entity;
			}
			// A miss is fetched from the inner repository and stored, so the next lookup of this
			// id is a hit.
			CachedEntities[id] = entity = repository.GetById(session, id);
			Log.WarnFormat("Cache misshit: {0} ({1})", typeof(T).Name, id);
			return entity;
		}

		public T TryGetById(ISession session, Guid id)
		{
			InitCache(session);
			if (CachedEntities.TryGetValue(id, out var entity))
				return entity;
			// Unlike GetById, the result is not stored, and a warning is logged only when the
			// repository finds the entity.
			entity = repository.TryGetById(session, id);
			if(entity != null)
				Log.WarnFormat("TryGetById Cache misshit: {0} ({1})", typeof(T).Name, id);
			return entity;
		}

		public bool Exists(ISession session, Type entityType, Guid id)
		{
			InitCache(session);
			// An id that is in the cache counts as existing whatever entityType is passed.
			if(CachedEntities.ContainsKey(id))
				return true;
			bool exists = repository.Exists(session, entityType, id);
			Log.DebugFormat("Exists Cache misshit: {0} ({1}), exists: {2}", typeof(T).Name, id, exists);
			return exists;
		}
		
		public bool Exists(ISession session, Guid id)
		{
			InitCache(session);
			if (CachedEntities.ContainsKey(id))
				return true;
			bool exists = repository.Exists(session, id);
			Log.DebugFormat("Exists Cache misshit: {0} ({1}), exists: {2}", typeof(T).Name, id, exists);
			return exists;
		}

		public HashSet<T> GetByIds(ISession session, IEnumerable<Guid> ids)
		{
			return GetByIds(session, ids, false);
		}

		public HashSet<T> GetByIds(ISession session, IEnumerable<Guid> ids, bool includeDeleted)
		{
			InitCache(session);
			var idsSet = new HashSet<Guid>(ids);
			// Answers only from the cache: ids that are not cached are never fetched, only counted
			// in the warning. Duplicate ids collapse in idsSet, so three ids with two of them
			// cached and not deleted log 2 of 3.
			var cachedEntitiesData = CachedEntities.Values.AsEnumerable(); 
			if (entityImplementsIDeletable && !includeDeleted)
			{
				cachedEntitiesData = cachedEntitiesData.Where(e => !((ILogicallyDeletable)e).IsDeleted);
			}
			var result = new HashSet<T>(cachedEntitiesData.Where(e => idsSet.Contains(e.Id)));
			if (result.Count != idsSet.Count)
			{
				Log.WarnFormat("GetByIds cache misshit: {0} ({1} of {2} entities found)", 
					typeof(T).Name, result.Count, idsSet.Count);
			}
			return result;
		}

		public T GetByIdWithLock(ISession session, Guid id)
		{
			throw new NotSupportedException();
		}

		public int GetCount(ISession session)
		{
			InitCache(session);
			return CachedEntities.Count;
		}

		protected void InitCache(ISession session)
		{
			if (initialized)
			{
				return;
			}
			// Double-checked: the lock and the second test keep concurrent first calls from
			// loading the table twice.
			lock (CachedEntities)
			{
				if (initialized)
				{
					return;
				}
				// ToDictionary throws if GetAll returns two entities with the same Id.
				CachedEntities = new ConcurrentDictionary<Guid, T>(repository.GetAll(session).ToDictionary(e => e.Id, e => e));
				initialized = true;
			}
		}

		public ICollection<T> GetAll(ISession session)
		{
			InitCache(session);
			return CachedEntities.Values.ToArray();
		}

		public ISet<Guid> GetNotExistsIds(ISession session, ISet<Guid> checkedIds)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Clearing the cache and dropping the flag make the next InitCache call reload everything
		/// from the session passed to it.
		/// </summary>
		public void Reset()
		{
			CachedEntities.Clear();
			initialized = false;
		}

		public Type GetEntityType()
		{
			return typeof(T);
		}
	}
}
