/*
 * Deletes entities of a Guid-keyed type by id through NHibernate's LINQ bulk delete.
 */
using NHibernate;
using NHibernate.Linq;
using System;
using System.Linq;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.DAL
{
	public class Repository<T> : Repository<T, Guid>, IRepository<T>
		where T : class, IEntity
	{
		public virtual void Remove(ISession session, Guid entityId)
		{
			if (session == null)
				throw new ArgumentNullException("session");
			if (session.GetLogOnDeleteEnabled())
				Log.DebugFormat("Repository for {0} requested to remove entity with id '{1}' in current session.", typeof(T).Name, entityId);
			// Runs one delete query without loading the entity; the session is flushed only when
			// at least one row was deleted and the session's flush setting allows it.
			var deleted = session.Query<T>().Where(x => x.Id == entityId).Delete();
			if (deleted > 0 && session.GetFlushChangeEnabled())
				session.Flush();
		}
	}
}
