using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IReadonlyMarketingCampaignRepository : IReadonlyRepository<MarketingCampaign>
    {
        /// <summary>
        /// Returned as a set, so each active campaign appears at most once.
        /// </summary>
        HashSet<MarketingCampaign> GetAllActive(ISession session);

        HashSet<Guid> GetAllActiveIds(ISession session);

        MarketingCampaign[] GetActiveHoldCampaignInfos(ISession session);

        /// <summary>
        /// Drops what the repository has cached, so that later calls read again.
        /// </summary>
        void ResetCache();

        long GetMaxRevision(ISession session);
    }
}
