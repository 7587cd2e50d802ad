/*
 * Exposes marketing campaign action conditions split per short company key on top of DALByKey. The
 * constructor only forwards its dependencies to the base, including the factory for
 * MarketingCampaignActionConditionDAL instances.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class MarketingCampaignActionConditionDALByCompany : DALByKey<
        CachedMarketingCampaignActionCondition,
        MarketingCampaignActionCondition,
        short,
        MarketingCampaignActionConditionDAL>
    {
        public MarketingCampaignActionConditionDALByCompany(
            ISessionManager sessionManager,
            IReadonlyRepository<MarketingCampaignActionCondition> baseRepository,
            ICacheByKeyConsistencyManager<MarketingCampaignActionCondition, CachedMarketingCampaignActionCondition, short> consistencyManager,
            Func<ISessionManager, ICacheConsistencyManager<MarketingCampaignActionCondition, CachedMarketingCampaignActionCondition>, MarketingCampaignActionConditionDAL> createCacheFunc
        ) : base(sessionManager, baseRepository, consistencyManager, createCacheFunc) { }

        /// <summary>
        /// Read from DALs on every access, so it always reflects the instance DALs currently holds.
        /// </summary>
        protected override MarketingCampaignActionConditionDAL GlobalCache => DALs.MarketingCampaignActionCondition;
    }
}
