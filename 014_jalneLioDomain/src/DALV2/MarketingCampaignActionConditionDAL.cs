/*
 * Serves marketing campaign action conditions from the inherited in-memory cache and adds a lookup
 * by BindingId. Reindex rebuilds both the BindingId index and the company index from the cached
 * values. Every public query first enters the inherited read mode, then turns index ids into
 * cached entities through Cache. The sync and async versions share the same private helpers.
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
	public class MarketingCampaignActionConditionDAL
		: CompanyLinkedDAL<CachedMarketingCampaignActionCondition, MarketingCampaignActionCondition>
	{
		/// <summary>
		/// Maps each BindingId to the ids of the cached conditions that carry it. The key is
		/// nullable, so conditions with no BindingId are grouped under null; the public lookups all
		/// take a non-null Guid and never reach that group.
		/// </summary>
		private Dictionary<Guid?, List<Guid>> BindingIdIndex = new Dictionary<Guid?, List<Guid>>();

		internal MarketingCampaignActionConditionDAL(
			ISessionManager sessionManager,
			ICacheConsistencyManager<MarketingCampaignActionCondition, CachedMarketingCampaignActionCondition> consistencyManager)
			: base(sessionManager, DAL.Repositories.MarketingCampaignActionCondition, consistencyManager) { }

		/// <summary>
		/// Builds new dictionaries from the current cache values and assigns them, instead of
		/// editing the old ones. For example, conditions c1 and c2 with binding B1 and c3 with none
		/// give {B1: [c1, c2], null: [c3]}.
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

		public HashSet<CachedMarketingCampaignActionCondition> GetAllByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				// The helper's sequence is lazy and reads Cache, so it has to be consumed while
				// the read mode is still held. That is why the conversion sits inside the using
				// block.
				return GetAllByBindingIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}

		public HashSet<CachedMarketingCampaignActionCondition> GetAllByBindingId(Guid key, Func<CachedMarketingCampaignActionCondition, bool> filter)
		{
			using (EnterReadMode())
			{
				// Enumerable.Where rejects a null predicate, so this overload needs a filter,
				// unlike GetAllByBindingIds.
				return GetAllByBindingIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}

		public async Task<HashSet<CachedMarketingCampaignActionCondition>> GetAllByBindingIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}

		public async Task<HashSet<CachedMarketingCampaignActionCondition>> GetAllByBindingIdAsync(Guid key, Func<CachedMarketingCampaignActionCondition, bool> filter)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}

		private IEnumerable<CachedMarketingCampaignActionCondition> GetAllByBindingIdAsEnumerable(Guid key)
		{
			// An unknown binding gives an empty sequence rather than an exception.
			if (!BindingIdIndex.TryGetValue(key, out var ids))
			{
				return Array.Empty<CachedMarketingCampaignActionCondition>();
			}

			return ids.Select(id => Cache[id]);
		}

		public ICollection<Guid> GetAllIdsByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				// The list returned here is the one held in the index.
				return !BindingIdIndex.TryGetValue(key, out var ids)
					? Array.Empty<Guid>()
					: ids;
			}
		}

		public bool ExistsByBindingId(Guid key)
		{
			using (EnterReadMode())
			{
				// Reindex only creates keys from existing groups, so this is true only when at
				// least one cached condition has this binding.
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

		public Dictionary<Guid, CachedMarketingCampaignActionCondition[]> GetAllByBindingIds(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignActionCondition, bool> filter = null)
		{
			using (EnterReadMode())
			{
				return GetAllByBindingIdsInternal(bindingIds, filter);
			}
		}

		public async Task<Dictionary<Guid, CachedMarketingCampaignActionCondition[]>> GetAllByBindingIdsAsync(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignActionCondition, bool> filter = null)
		{
			using (await EnterReadModeAsync())
			{
				return GetAllByBindingIdsInternal(bindingIds, filter);
			}
		}

		private Dictionary<Guid, CachedMarketingCampaignActionCondition[]> GetAllByBindingIdsInternal(
			IEnumerable<Guid> bindingIds,
			Func<CachedMarketingCampaignActionCondition, bool> filter)
		{
			var result = new Dictionary<Guid, CachedMarketingCampaignActionCondition[]>();
			foreach (var bindingId in bindingIds)
			{
				// Bindings absent from the index get no entry in the result. A binding whose
				// conditions are all rejected by the filter still gets an empty array.
				if(!BindingIdIndex.TryGetValue(bindingId, out var conditionIds))
				{
					continue;
				}

				// If a binding id is passed twice, the second pass overwrites the first with the
				// same content.
				result[bindingId] = conditionIds
					.Select(id => Cache[id])
					.Where(condition => filter == null || filter(condition))
					.ToArray();
			}
			return result;
		}
	}
}
