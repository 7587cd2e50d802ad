/*
 * Storage for bindings between marketing campaigns and user wallets, found by wallet and campaign
 * id.
 */
using Quarimex.Pos.Domain.BO;
using jalneLio.Common.Domain.DAL;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IMarketingCampaignToWalletBindingRepository : IRepository<MarketingCampaignToWalletBinding>
	{
		/// <summary>
		/// Returns null when no binding exists for the pair.
		/// </summary>
		MarketingCampaignToWalletBinding GetOrNull(Guid userWalletId, Guid campaignId);
	}
}
