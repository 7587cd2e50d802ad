/*
 * Read access to active campaigns, found by campaign id or by hold campaign id.
 */
using Quarimex.Pos.Domain.BO;
using System;

namespace Quarimex.Pos.Domain.Dal
{
	public interface IReadonlyMarketingCampaignRepository
	{
		MarketingCampaign GetActiveByCampaignId(Guid campaignId);

		MarketingCampaign GetActiveByHoldCampaignId(Guid holdCampaignId);
	}
}
