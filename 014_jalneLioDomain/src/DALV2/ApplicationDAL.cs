/*
 * Caches Application entities through the generic DAL base, using Repositories.Application. It
 * keeps no extra index, so Reindex only runs ReindexCustom.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.ApplicationMarket;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class ApplicationDAL : DAL<CachedApplication, Application>
    {
        internal ApplicationDAL(ISessionManager sessionManager,
                                ICacheConsistencyManager<Application, CachedApplication> consistencyManager)
            : base(sessionManager, Repositories.Application, consistencyManager)
        { }

        protected override void Reindex() => ReindexCustom();
    }
}
