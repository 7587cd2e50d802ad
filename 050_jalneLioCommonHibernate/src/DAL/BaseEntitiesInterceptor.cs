/*
 * NHibernate interceptor that lets BaseEntity instances run their own OnLoad hook when loaded and
 * decides their transient state from IsSaved, leaving EmptyInterceptor's defaults for every other
 * entity.
 */
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Type;

namespace jalneLio.Common.Hibernate.DAL
{
	public abstract class BaseEntitiesInterceptor : EmptyInterceptor
	{
		public override bool OnLoad(object entity, object id, object[] state, string[] propertyNames, IType[] types)
		{
			var baseEntity = entity as BaseEntity;
			if (baseEntity != null)
			{
				baseEntity.OnLoad();
			}

			return base.OnLoad(entity, id, state, propertyNames, types);
		}

		public override bool? IsTransient(object entity)
		{
			var baseEntity = entity as BaseEntity;
			if (baseEntity != null)
			{
				return !baseEntity.IsSaved;
			}

			return base.IsTransient(entity);
		}
	}
}
