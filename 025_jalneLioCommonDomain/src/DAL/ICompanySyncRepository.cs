/*
 * Repository that exports TResult rows for a company sync request, and also gives the max revision
 * and entity type.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.CompanyDataSync;
using NHibernate;

namespace jalneLio.Common.Domain.DAL
{
	public interface ICompanySyncRepository<TResult, in TRequest> : IMaxRevisionGetter, IEntityRepository
		where TRequest : ICompanyDataSyncRequest
	{
		IList<TResult> GetDataForExport(ISession session, TRequest request);
	}
}
