using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IMarketingCampaignToWalletBindingRepository : IRepository<MarketingCampaignToWalletBinding>, IReadonlyRepository<MarketingCampaignToWalletBinding>
    {
        void SetBinding(ISession session, MarketingCampaign marketingCampaign, Wallet wallet);

        /// <summary>
        /// Gives campaign ids for all the given wallets in one flat list.
        /// </summary>
        IList<Guid> GetMarketingCampaignsByWalletIds(ISession session, Guid[] walletIds);
    }
}
