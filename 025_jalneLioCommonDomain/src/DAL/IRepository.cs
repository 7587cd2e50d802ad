/*
 * Declares the generic data-access contracts over NHibernate sessions. There is a read-only
 * repository keyed by any struct id, a writable one that adds add, update and remove in sync and
 * Task forms, a Guid-keyed specialization, one that raises EntityChanged, and a revision-aware
 * one. Every member takes an ISession, so the caller supplies the session each call runs in.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Common.Domain.DAL
{
    /// <summary>
    /// Event payload that carries the changed entity and an optional initiator, which is null when
    /// not given. Both are fixed at construction.
    /// </summary>
    public class ChangeEntityEventArgs<T> : EventArgs
    {
        public ChangeEntityEventArgs(T entity, object initiator = null)
        {
            Initiator = initiator;
            Entity = entity;
        }

        public object Initiator { get; }
        public T Entity { get; }
    }

    /// <summary>
    /// The TKey : struct constraint rules out reference-type ids, such as string.
    /// </summary>
    public interface IReadonlyRepository<T, TKey>
		where T : class, IEntity<TKey>
		where TKey : struct
	{
		T GetById(ISession session, TKey id);

		TSubType GetById<TSubType>(ISession session, TKey id) where TSubType : class, T;

		T TryGetById(ISession session, TKey id);

		bool TryGetById(ISession session, TKey id, out T entity);

		T TryGetById(ISession session, TKey id, bool includeDeleted);

		bool TryGetById(ISession session, TKey id, bool includeDeleted, out T entity);

		/// <summary>
		/// Returns a projected TResult instead of the entity. The optional modifyQuery receives the
		/// QueryOver so a caller can adjust it.
		/// </summary>
		TResult TryGetById<TResult>(ISession session, TKey id, bool includeDeleted, IProjection selectProjection, 
            Action<IQueryOver<T, T>> modifyQuery = null);

		T GetFirstOrDefault(ISession session);

		bool Exists(ISession session, Type entityType, TKey id);

		bool Exists(ISession session, TKey id);

		IList<T> GetByIds(ISession session, IEnumerable<TKey> ids, bool includeDeleted);

        /// <summary>
        /// With both overloads present, a List&lt;Guid&gt; or an array binds to this ICollection
        /// form, because ICollection&lt;T&gt; converts to IEnumerable&lt;T&gt;. Only a plain
        /// sequence, such as a LINQ Where result, uses the IEnumerable form.
        /// </summary>
        IList<T> GetByIds(ISession session, ICollection<TKey> ids, bool includeDeleted);

        /// <summary>
        /// modifyQuery and isReadOnly are optional, defaulting to null and false, while
        /// includeDeleted and selectProjection must be passed.
        /// </summary>
        IList<TResult> GetByIds<TResult>(
            ISession session, 
            ICollection<TKey> ids, 
            bool includeDeleted, 
            IProjection selectProjection, 
            Action<IQueryOver<T, T>> modifyQuery = null,
            bool isReadOnly = false);

        T GetByIdWithLock(ISession session, TKey id);

		int GetCount(ISession session);

		ICollection<T> GetAll(ISession session);

		ICollection<TSubType> GetAll<TSubType>(ISession session) where TSubType : class, T;

		ISet<TKey> GetNotExistsIds(ISession session, ISet<TKey> checkedIds);

		bool AtLeastOneExists(ISession session);
	}

    public interface IRepositoryWithNotification<T> : IRepository<T>, IRepository<T, Guid> where T : class, IEntity
    {
        event EventHandler<ChangeEntityEventArgs<T>> EntityChanged;
    }

    public interface IRepository<T> : IRepository<T, Guid>, IReadonlyRepository<T, Guid>, IReadonlyRepository<T> where T : class, IEntity
    {
        /// <summary>
        /// Adds removal by Guid id next to removal by entity.
        /// </summary>
        new void Remove(ISession session, Guid entityId);
    }

    public interface IRepository<T, TKey> : IEntityRepository, IReadonlyRepository<T, TKey> 
		where T : class, IEntity<TKey> 
		where TKey : struct
	{
		/// <summary>
		/// Generic in the subclass, so the caller gets back the same derived type it passed in.
		/// </summary>
		TSubClass Add<TSubClass>(ISession session, TSubClass entity) where TSubClass : T;
		System.Threading.Tasks.Task<TSubClass> AddAsync<TSubClass>(ISession session, TSubClass entity) where TSubClass : T;

		void Update(ISession session, T entity);
		System.Threading.Tasks.Task UpdateAsync(ISession session, T entity);

		void Remove(ISession session, T entity);
		System.Threading.Tasks.Task RemoveAsync(ISession session, T entity);

		/// <summary>
		/// Comes in an entity-array form and an id-collection form, and both return an int.
		/// </summary>
		int RemoveBatch(ISession session, T[] entities);
		int RemoveBatch(ISession session, ICollection<TKey> ids);
	}

	public interface IRevisionRepository<T> : IRepository<T> where T : class, IRevisionEntity
	{
		long GetMaxRevision(ISession session);

		/// <summary>
		/// Takes a starting RevisionAndLastId, a batch size and a function that returns the
		/// QueryOver with filters applied.
		/// </summary>
		RevisionAndLastId GetMaxBatchRevisionAndLastId(ISession session, RevisionAndLastId startingRevisionAndLastId, int batchSize, Func<IQueryOver<T, T>, IQueryOver<T, T>> applyFilters);

		ICollection<T> GetByMaxKnownRevision(ISession session, long maxKnownRevision);

		long GetRevisionById(ISession session, Guid id);
	}
}
