/*
 * Serves marketing campaign actions from the inherited in-memory cache and indexes them by
 * BindingId. Reindex rebuilds the BindingId index and the company index together. Public queries
 * enter the inherited read mode, sync or async, and then resolve the indexed ids through Cache.
 * GetTypeNameShort is a standalone string helper that does not touch the cache.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.MarketingCampaign;
using Brarovo.Framework.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace jalneLio.Domain.DALV2
{
	public class MarketingCampaignActionDAL
		: CompanyLinkedDAL<CachedMarketingCampaignAction, MarketingCampaignAction>
	{
		/// <summary>
		/// Keys are nullable, so actions without a BindingId are grouped under null. Lookups pass a
		/// non-null Guid and so never return that group.
		/// </summary>
		private Dictionary<Guid?, List<Guid>> BindingIdIndex = new Dictionary<Guid?, List<Guid>>();

		internal MarketingCampaignActionDAL(
			ISessionManager sessionManager,
			ICacheConsistencyManager<MarketingCampaignAction, CachedMarketingCampaignAction> consistencyManager)
			: base(sessionManager, DAL.Repositories.MarketingCampaignAction, consistencyManager) { }

		/// <summary>
		/// Replaces the index with a fresh dictionary built from the cache. For example, actions a1
		/// and a2 on binding B1 give {B1: [a1, a2]}.
		/// </summary>
		protected override void Reindex()
		{
			BindingIdIndex = Cache.Values
            .GroupBy(it => it.BindingId)
            .ToDictionary(
                g => g.Key,
                g => g.Select(e => e.Id).ToList()
            );

			EntitiesByCompanyId = Cache.Values
	            .GroupBy(it => it.CompanyId)
	            .ToDictionary(
	                g => g.Key,
	                g => g.Select(e => e.Id).ToList()
	            );

			ReindexCustom();
		}

		public HashSet<CachedMarketingCampaignAction> GetAllByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				// The lazily selected actions are materialized here, before the using block exits
				// and the read mode ends.
				return GetAllByBindingIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}

		public HashSet<CachedMarketingCampaignAction> GetAllByBindingId(Guid key, Func<CachedMarketingCampaignAction, bool> filter)
		{
			using (EnterReadMode())
			{
				// A null filter would make Where throw, so callers of this overload must supply
				// one.
				return GetAllByBindingIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}

		public async Task<HashSet<CachedMarketingCampaignAction>> GetAllByBindingIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}
		
		public async Task<HashSet<CachedMarketingCampaignAction>> GetAllByBindingIdAsync(Guid key, Func<CachedMarketingCampaignAction, bool> filter)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}

		private IEnumerable<CachedMarketingCampaignAction> GetAllByBindingIdAsEnumerable(Guid key)
		{
			// Missing keys yield an empty array instead of throwing.
			if (!BindingIdIndex.TryGetValue(key, out var ids))
			{
				return Array.Empty<CachedMarketingCampaignAction>();
			}

			return ids.Select(id => Cache[id]);
		}

		public ICollection<Guid> GetAllIdsByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				return !BindingIdIndex.TryGetValue(key, out var ids)
					? Array.Empty<Guid>()
					: ids;
			}
		}

		public bool ExistsByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				// This is true only if some cached action carries the binding, because index keys
				// come only from existing actions.
				return BindingIdIndex.ContainsKey(key);
			}
		}

		public async Task<bool> ExistsByBindingIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return BindingIdIndex.ContainsKey(key);
			}
		}

		public string GetTypeNameShort(string typeName)
		{
			// Keeps the text after the last dot and returns null for null input. For example,
			// "A.B.C" gives "C", and a name with no dot comes back whole.
			return typeName?.Split('.').Last();
		}

		public Dictionary<Guid, CachedMarketingCampaignAction[]> GetAllByBindingIds(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignAction, bool> filter = null)
		{
			using (EnterReadMode())
			{
				return GetAllByBindingIdsInternal(bindingIds, filter);
			}
		}

		public async Task<Dictionary<Guid, CachedMarketingCampaignAction[]>> GetAllByBindingIdsAsync(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignAction, bool> filter = null)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdsInternal(bindingIds, filter);
			}
		}

		private Dictionary<Guid, CachedMarketingCampaignAction[]> GetAllByBindingIdsInternal(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignAction, bool> filter)
		{
			var result = new Dictionary<Guid, CachedMarketingCampaignAction[]>();
			foreach (var bindingId in bindingIds)
			{
				// Unknown bindings are skipped and do not appear in the result.
				if(!BindingIdIndex.TryGetValue(bindingId, out var conditionIds))
				{
					continue;
				}

				// A null filter keeps every action. A binding whose actions are all filtered out
				// maps to an empty array, and repeated ids overwrite the same entry.
				result[bindingId] = conditionIds
					.Select(id => Cache[id])
					.Where(action => filter == null || filter(action))
					.ToArray();
			}
			return result;
		}
	}
}
