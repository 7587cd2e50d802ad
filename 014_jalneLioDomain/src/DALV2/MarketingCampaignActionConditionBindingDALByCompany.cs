/*
 * Exposes marketing campaign action condition bindings split per short company key on top of
 * DALByKey. The constructor only forwards its dependencies, including the factory that builds a
 * MarketingCampaignActionConditionBindingDAL from a session manager and a consistency manager.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.MarketingCampaign;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.DALV2
{
    public class MarketingCampaignActionConditionBindingDALByCompany : DALByKey<
        CachedMarketingCampaignActionConditionBinding,
        MarketingCampaignActionConditionBinding,
        short,
        MarketingCampaignActionConditionBindingDAL>
    {
        public MarketingCampaignActionConditionBindingDALByCompany(
            ISessionManager sessionManager,
            IReadonlyRepository<MarketingCampaignActionConditionBinding> baseRepository,
            ICacheByKeyConsistencyManager<MarketingCampaignActionConditionBinding, CachedMarketingCampaignActionConditionBinding, short> consistencyManager,
            Func<ISessionManager, ICacheConsistencyManager<MarketingCampaignActionConditionBinding, CachedMarketingCampaignActionConditionBinding>, MarketingCampaignActionConditionBindingDAL> createCacheFunc
        ) : base(sessionManager, baseRepository, consistencyManager, createCacheFunc) { }

        /// <summary>
        /// Expression-bodied, so it returns whatever instance DALs holds at the moment of each
        /// access rather than one built by createCacheFunc.
        /// </summary>
        protected override MarketingCampaignActionConditionBindingDAL GlobalCache => DALs
            .MarketingCampaignActionConditionBinding;
    }
}
