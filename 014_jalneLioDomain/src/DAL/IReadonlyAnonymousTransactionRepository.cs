/*
 * Read-only access to anonymous transactions, with a check for whether a company has any before a
 * given moment.
 */
using System;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.AnonymousTransaction;

namespace jalneLio.Domain.DAL
{
	public interface IReadonlyAnonymousTransactionRepository : IReadonlyRepository<AnonymousTransaction>
	{
		bool ExistsByCompanyBeforeDate(ISession session, short companyId, DateTimeOffset before);
	}
}
