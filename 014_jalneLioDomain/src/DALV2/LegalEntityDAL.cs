/*
 * Caches LegalEntity records through the base DAL and adds no indexes of its own.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    /// <summary>
    /// DAO для единичной навигации в контейнер LegalEntity
    /// </summary>
    public class LegalEntityDAL : DAL<CachedLegalEntity, LegalEntity>
    {
        internal LegalEntityDAL(
            ISessionManager sessionManager,
            ICacheConsistencyManager<LegalEntity, CachedLegalEntity> consistencyManager)
            : base(sessionManager, Repositories.LegalEntity, consistencyManager)
        {
        }

        /// <summary>
        /// Even with no index to build, the call to ReindexCustom keeps the base class's custom
        /// reindex step running whenever Reindex is invoked.
        /// </summary>
        protected override void Reindex()
        {
            // Дополнительные действия
            ReindexCustom();
        }
    }
}
