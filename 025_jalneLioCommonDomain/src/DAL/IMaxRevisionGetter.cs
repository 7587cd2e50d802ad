/*
 * Gets a long max revision for a company within a given session.
 */
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
	public interface IMaxRevisionGetter
	{
		long GetMaxRevision(ISession session, short companyId);
	}
}
