/*
 * Cached data-access layer for RMS exchange protocol records. It adds no lookups of its own and
 * rebuilds only the base custom indexes.
 */
using jalneLio.Domain.DAL;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using NHibernate.Criterion;
using jalneLio.Domain.BO.RmsExchange;

namespace jalneLio.Domain.DALV2
{
	public class RmsExchangeProtocolDAL : DAL<CachedRmsExchangeProtocol, RmsExchangeProtocol>
	{
		internal RmsExchangeProtocolDAL(ISessionManager sessionManager, ICacheConsistencyManager<RmsExchangeProtocol, CachedRmsExchangeProtocol> consistencyManager)
			: base(sessionManager, Repositories.RmsExchangeProtocol, consistencyManager)
		{
		}

		/// <inheritdoc/>
		protected override void Reindex()
		{
			ReindexCustom();
		}
	}
}
