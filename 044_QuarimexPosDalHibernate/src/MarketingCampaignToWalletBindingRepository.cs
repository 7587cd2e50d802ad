/*
 * Keeps one binding per marketing campaign pointing at a wallet, and reports which campaigns are
 * bound to given wallets. SetBinding loads the campaign's existing binding and creates one if none
 * is found. It rewrites the wallet only when a different instance is passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Transform;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class MarketingCampaignToWalletBindingRepository : Repository<MarketingCampaignToWalletBinding>, IMarketingCampaignToWalletBindingRepository
    {
        public void SetBinding(ISession session, MarketingCampaign marketingCampaign, Wallet wallet)
        {
            var binding = TryGetByMarketingCampaign(session, marketingCampaign);
            if (binding == null)
            {
                var newBinding = new MarketingCampaignToWalletBinding(marketingCampaign, wallet);
                Add(session, newBinding);
            }
            else if (!ReferenceEquals(binding.Wallet, wallet))
            {
                binding.Wallet = wallet;
                Update(session, binding);
            }
        }

        public IList<Guid> GetMarketingCampaignsByWalletIds(ISession session, Guid[] walletIds)
        {
            // Filters on the bound wallet's id through the Wallet.Id path, and the RootEntity
            // transformer returns binding entities whose campaign ids are then collected.
            return session.CreateCriteria(typeof(MarketingCampaignToWalletBinding))
                .Add(Restrictions.In("Wallet.Id", walletIds))
                .SetResultTransformer(Transformers.RootEntity)
                .List<MarketingCampaignToWalletBinding>().Select(mc => mc.MarketingCampaign.Id).ToArray();
        }

        /// <summary>
        /// Matches on the campaign entity and, through SingleOrDefault, assumes a campaign has at
        /// most one binding.
        /// </summary>
        private static MarketingCampaignToWalletBinding TryGetByMarketingCampaign(ISession session, MarketingCampaign marketingCampaign)
        {
            return session
                .QueryOver<MarketingCampaignToWalletBinding>()
                .Where(b => b.MarketingCampaign == marketingCampaign)
                .SingleOrDefault();
        }
    }
}
