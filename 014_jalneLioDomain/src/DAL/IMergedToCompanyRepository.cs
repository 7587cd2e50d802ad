/*
 * Generic repository contract for moving entities of type T from a source company to a target
 * company through a session, with a logger, an optional batch size and an int result.
 */
using JetBrains.Annotations;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
	public interface IMergedToCompanyRepository<T> : IRepository<T>
		where T : class, jalneLio.Common.Domain.BO.DB.IEntity, IMigratableToCompanyEntity
	{
		int MigrateToCompany([NotNull] ISession session, [NotNull] Company source, [NotNull] Company target, [NotNull] ILog logger, int? batchSize = null);
	}
}
