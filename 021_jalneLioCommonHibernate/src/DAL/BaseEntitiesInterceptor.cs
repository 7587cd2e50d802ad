/*
 * Runs each BaseEntity's OnLoad hook when NHibernate loads it, and decides whether it is transient
 * from IsSaved, so unsaved entities are inserted and saved ones updated; other entities get the
 * default handling.
 */
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace jalneLio.Common.Hibernate.DAL
{
	public abstract class BaseEntitiesInterceptor : EmptyInterceptor
	{
		public override bool OnLoad(object entity, object id, object[] state, string[] propertyNames, NHibernate.Type.IType[] types)
		{
			if (entity is BaseEntity baseEntity)
			{
				baseEntity.OnLoad();
			}

			return base.OnLoad(entity, id, state, propertyNames, types);
		}

		public override bool? IsTransient(object entity)
		{
			if (entity is BaseEntity baseEntity)
			{
				return !baseEntity.IsSaved;
			}

			return base.IsTransient(entity);
		}
	}
}
