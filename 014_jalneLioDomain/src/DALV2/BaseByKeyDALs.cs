/*
 * Two per-company DAL views keyed by a short company id, one for marketing campaign actions and
 * one for marketing campaigns. Each passes its session manager, repository, consistency manager
 * and cache factory straight to DALByKey and names a global DAL instance through GlobalCache.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.BO.MarketingCampaign;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Adds nothing beyond the constructor and the GlobalCache override.
	/// </summary>
	public class MarketingCampaignActionDALByCompany :
		DALByKey<CachedMarketingCampaignAction, MarketingCampaignAction, short, MarketingCampaignActionDAL>
	{
		public MarketingCampaignActionDALByCompany(ISessionManager sessionManager,
			IReadonlyRepository<MarketingCampaignAction> baseRepository,
			ICacheByKeyConsistencyManager<MarketingCampaignAction, CachedMarketingCampaignAction, short> consistencyManager,
			Func<ISessionManager, ICacheConsistencyManager<MarketingCampaignAction, CachedMarketingCampaignAction>, MarketingCampaignActionDAL> createCacheFunc)
			: base(sessionManager, baseRepository, consistencyManager, createCacheFunc)
		{
		}

		#region Overrides of DALByKey<CachedMarketingCampaignAction,MarketingCampaignAction,short,MarketingCampaignActionDAL>

		/// <summary>
		/// Resolves to the shared instance in DAL.DALs on every read instead of keeping it in a
		/// field.
		/// </summary>
		protected override MarketingCampaignActionDAL GlobalCache => DAL.DALs.MarketingCampaignAction;

		#endregion
	}

	/// <summary>
	/// Built the same way as the action DAL above, with marketing campaign types.
	/// </summary>
	public class MarketingCampaignDALByCompany :
		DALByKey<CachedMarketingCampaign, MarketingCampaign, short, MarketingCampaignDAL>
	{
		public MarketingCampaignDALByCompany(ISessionManager sessionManager,
			IReadonlyRepository<MarketingCampaign> baseRepository,
			ICacheByKeyConsistencyManager<MarketingCampaign, CachedMarketingCampaign, short> consistencyManager,
			Func<ISessionManager, ICacheConsistencyManager<MarketingCampaign, CachedMarketingCampaign>, MarketingCampaignDAL>
				createCacheFunc)
			: base(sessionManager, baseRepository, consistencyManager, createCacheFunc)
		{
		}

		#region Overrides of DALByKey<CachedMarketingCampaign,MarketingCampaign,short,MarketingCampaignDAL>

		/// <summary>
		/// Points at the shared marketing campaign DAL in DAL.DALs.
		/// </summary>
		protected override MarketingCampaignDAL GlobalCache => DAL.DALs.MarketingCampaign;

		#endregion
	}
}
