/*
 * Gets the DBVersion record within a session, with an optional creating variant.
 */
using jalneLio.Common.Domain.BO.DB;
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
	public interface IDbVersionRepository
	{
		DBVersion GetOrCreate(ISession session);
		DBVersion TryGet(ISession session);
	}
}
