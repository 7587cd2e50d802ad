/*
 * Keeps a lazily loaded, in-memory snapshot of the active marketing campaigns, their ids, and the
 * subset that carries a hold campaign id. A single query builds all three the first time any
 * getter runs, using the session that getter receives. ResetCache only clears the flag, so the
 * next getter reloads through whatever session it is given.
 */
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quarimex.Pos.Dal.Hibernate
{
	public class ReadonlyMarketingCampaignRepository : Repository<MarketingCampaign>, IReadonlyMarketingCampaignRepository
	{
		private readonly object lockObj = new object();

		private bool initialized;

		/// <summary>
		/// The three fields are replaced together under the lock and never changed in place, so a
		/// collection returned earlier keeps its old contents after a reload.
		/// </summary>
		private HashSet<MarketingCampaign> activeCampaigns = new HashSet<MarketingCampaign>();
		private HashSet<Guid> activeCampaignIds = new HashSet<Guid>();
		private MarketingCampaign[] activeHoldCampaigns = Array.Empty<MarketingCampaign>();

		private static readonly ProjectionList MaxProjection = Projections.ProjectionList()
			.Add(Projections.Max<MarketingCampaign>(x => x.Revision));

		public HashSet<MarketingCampaign> GetAllActive(ISession session)
		{
			InitCache(session);

			return activeCampaigns;
		}

		public HashSet<Guid> GetAllActiveIds(ISession session)
		{
			InitCache(session);

			return activeCampaignIds;
		}

		public MarketingCampaign[] GetActiveHoldCampaignInfos(ISession session)
		{
			InitCache(session);

			return activeHoldCampaigns;
		}

		public void ResetCache()
		{
			lock (lockObj)
			{
				initialized = false;
			}
		}

		/// <summary>
		/// Bypasses the cache and covers every campaign, active or not. It returns 0 on an empty
		/// table because MAX yields null there.
		/// </summary>
		public long GetMaxRevision(ISession session)
		{
			return session.QueryOver<MarketingCampaign>()
					.Select(MaxProjection)
					.ReadOnly()
					.SingleOrDefault<long?>() ?? 0;
		}

		private void InitCache(ISession session)
		{
			// This check runs without the lock. The repeated check inside the lock stops two
			// threads that both saw false from loading twice.
			if (initialized)
			{
				return;
			}

			lock (lockObj)
			{
				if (initialized)
				{
					return;
				}

				var toCache = session
					.QueryOver<MarketingCampaign>()
					.Where(m => m.IsActive)
					.ReadOnly()
					.List()
					.ToHashSetOrEmpty();

				activeCampaigns = toCache;
				activeCampaignIds = toCache.Select(x => x.Id).ToHashSetOrEmpty();
				activeHoldCampaigns = toCache.Where(x => x.HoldCampaignId.HasValue).ToArray();

				initialized = true;
			}
		}
	}
}
