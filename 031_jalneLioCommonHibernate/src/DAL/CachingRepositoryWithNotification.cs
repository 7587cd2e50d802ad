/*
 * Extends the caching repository so that the synchronous Add and Update raise EntityChanged after
 * both store and cache are updated. AddAsync, UpdateAsync and the removal methods are inherited
 * unchanged and raise no event.
 */
using System;
using System.Data.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Service.Contracts.Common;
using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
	public class CachingRepositoryWithNotification<T> : CachingRepository<T>, IRepositoryWithNotification<T> where T : class, IEntity
	{
		public event EventHandler<ChangeEntityEventArgs<T>> EntityChanged;

		public void OnEntityChanged(ChangeEntityEventArgs<T> e)
		{
			// With no subscribers, the null-conditional call does nothing.
			EntityChanged?.Invoke(this, e);
		}

		public CachingRepositoryWithNotification(IRepository<T> repository) : base(repository)
		{
		}

		public override TSubClass Add<TSubClass>(ISession session, TSubClass entity)
		{
			var addedEntity = base.Add(session, entity);
			OnEntityChanged(new ChangeEntityEventArgs<T>(entity));
			return addedEntity;
		}

		public override void Update(ISession session, T entity)
		{
			base.Update(session, entity);
			OnEntityChanged(new ChangeEntityEventArgs<T>(entity));
		}
	}

}
