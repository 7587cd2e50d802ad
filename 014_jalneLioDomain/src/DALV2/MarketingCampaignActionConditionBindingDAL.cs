using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO.MarketingCampaign;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Cached binding access for one company, with an extra index from marketing campaign id to
	/// binding ids, rebuilt whole on every reindex.
	/// </summary>
	public class MarketingCampaignActionConditionBindingDAL : CompanyLinkedDAL<CachedMarketingCampaignActionConditionBinding, MarketingCampaignActionConditionBinding>
	{
		/// <summary>
		/// Holds ids, not entities, so every lookup resolves through Cache and must run under read
		/// mode so that the index and Cache match.
		/// </summary>
		private Dictionary<Guid, List<Guid>> MarketingCampaignIdIndex = new Dictionary<Guid, List<Guid>>();

		internal MarketingCampaignActionConditionBindingDAL(ISessionManager sessionManager, ICacheConsistencyManager<MarketingCampaignActionConditionBinding, CachedMarketingCampaignActionConditionBinding> consistencyManager)
					: base(sessionManager, Repositories.MarketingCampaignActionConditionBinding, consistencyManager)
		{
		}

		protected override void Reindex()
		{
			// A new dictionary is built and swapped in rather than edited in place; a campaign
			// with no bindings gets no key, so the lookups below treat a missing key as empty.
			MarketingCampaignIdIndex = Cache.Values.GroupBy(e => e.MarketingCampaignId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			// EntitiesByCompanyId is rebuilt here as well, so an override of Reindex has to keep
			// this line.
			EntitiesByCompanyId = Cache.Values.GroupBy(e => e.CompanyId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			// Runs last, so custom indexes can rely on the two indexes above already being
			// current.
			ReindexCustom();
		}
		
		#region By MarketingCampaignId

		/// <summary>
		/// Get enumerable collection of MarketingCampaignActionConditionBinding by MarketingCampaignId key
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		public HashSet<CachedMarketingCampaignActionConditionBinding> GetAllByMarketingCampaignId(Guid key)
		{
			// The lazy sequence from the helper must be fully copied into the set before the read
			// lock is released.
			using (EnterReadMode())
				return GetAllByMarketingCampaignIdAsEnumerable(key).ToHashSetOrEmpty();
		}

		/// <summary>
		/// Get filtered enumerable collection of MarketingCampaignActionConditionBinding by MarketingCampaignId key
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		/// <param name="filter">Filter delegate</param>
		public HashSet<CachedMarketingCampaignActionConditionBinding> GetAllByMarketingCampaignId(Guid key, Func<CachedMarketingCampaignActionConditionBinding, bool> filter)
		{
			using (EnterReadMode())
				return GetAllByMarketingCampaignIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
		}


		/// <summary>
		/// Get enumerable collection of MarketingCampaignActionConditionBinding by MarketingCampaignId key
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		public async Task<HashSet<CachedMarketingCampaignActionConditionBinding>> GetAllByMarketingCampaignIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
				return GetAllByMarketingCampaignIdAsEnumerable(key).ToHashSetOrEmpty();
		}

		/// <summary>
		/// Get filtered enumerable collection of MarketingCampaignActionConditionBinding by MarketingCampaignId key
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		/// <param name="filter">Filter delegate</param>
		public async Task<HashSet<CachedMarketingCampaignActionConditionBinding>> GetAllByMarketingCampaignIdAsync(Guid key, Func<CachedMarketingCampaignActionConditionBinding, bool> filter)
		{
			using (await EnterReadModeAsync())
				return GetAllByMarketingCampaignIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
		}

		/// <summary>
		/// Returns a lazy sequence that reads Cache on enumeration; callers must enumerate it
		/// inside read mode, as the public overloads do.
		/// </summary>
		private IEnumerable<CachedMarketingCampaignActionConditionBinding> GetAllByMarketingCampaignIdAsEnumerable(Guid key)
		{
			// An unknown campaign yields an empty sequence, not an exception.
			if (!MarketingCampaignIdIndex.TryGetValue(key, out var ids))
				return Array.Empty<CachedMarketingCampaignActionConditionBinding>();

			// Indexing Cache throws if an id in the index has no entry, so the index and Cache
			// must be rebuilt together.
			return ids.Select(id => Cache[id]);
		}

		/// <summary>
		/// Get ids of entities by MarketingCampaignId key
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		public ICollection<Guid> GetAllIdsByMarketingCampaignId(Guid key)
		{
			// The stored list itself is returned, not a copy, so callers must not modify it; it
			// stays in use until the next reindex swaps it out.
			using (EnterReadMode())
				return MarketingCampaignIdIndex.TryGetValue(key, out var ids) ? ids : Array.Empty<Guid>();
		}

		/// <summary>
		/// Check any entity by MarketingCampaignId key existence
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		public bool ExistsByMarketingCampaignId(Guid key)
		{
			// True only if at least one binding exists, since campaigns without bindings never get
			// a key.
			using (EnterReadMode())
				return MarketingCampaignIdIndex.ContainsKey(key);
		}

		/// <summary>
		/// Check any entity by MarketingCampaignId key existence
		/// </summary>
		/// <param name="key">MarketingCampaignId</param>
		public async Task<bool> ExistsByMarketingCampaignIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
				return MarketingCampaignIdIndex.ContainsKey(key);
		}

		/// <summary>
		/// Get ids of entities by MarketingCampaignIds keys
		/// </summary>
		/// <param name="mcIds">MarketingCampaignIds</param>
		/// <returns>Hash set of ids</returns>
		public HashSet<Guid> GetAllIdsByMarketingCampaignIds(IEnumerable<Guid> mcIds)
		{
			using (EnterReadMode())
				return GetAllIdsByMarketingCampaignIdsInternal(mcIds);
		}

		/// <summary>
		/// Get ids of entities by MarketingCampaignIds keys
		/// </summary>
		/// <param name="mcIds">MarketingCampaignIds</param>
		/// <returns>Hash set of ids</returns>
		public async Task<HashSet<Guid>> GetAllIdsByMarketingCampaignIdsAsync(IEnumerable<Guid> mcIds)
		{
			using (await EnterReadModeAsync())
				return GetAllIdsByMarketingCampaignIdsInternal(mcIds);
		}

		/// <summary>
		/// Expects the caller to hold read mode. Campaign ids that are unknown are skipped, and
		/// duplicates collapse in the set, so passing ids [A, A, B] with A having 2 bindings and B
		/// 1 gives 3 ids.
		/// </summary>
		private HashSet<Guid> GetAllIdsByMarketingCampaignIdsInternal(IEnumerable<Guid> mcIds)
		{
			var ids = new HashSet<Guid>();

			// The input is enumerated once, inside the lock, so a lazy sequence passed in is
			// evaluated while the lock is held.
			foreach (var mcId in mcIds)
			{
				if (!MarketingCampaignIdIndex.TryGetValue(mcId, out var currentIds))
					continue;

				ids.AddRange(currentIds);
			}

			return ids;
		}
		#endregion
		#region Custom
		#region Sync

		/// <summary>
		/// Get bindings with actions and conditions by marketing campaign
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcId">Marketing campaign id</param>
		/// <param name="actions">Actions grouped by binding id</param>
		/// <param name="conditions">Conditions grouped by binding id</param>
		public ISet<CachedMarketingCampaignActionConditionBinding> GetBindingsWithActionsAndConditionsByMarketingCampaign(short companyId, Guid mcId,
			out Dictionary<Guid, CachedMarketingCampaignAction[]> actions, 
			out Dictionary<Guid, CachedMarketingCampaignActionCondition[]> conditions,
			Func<CachedMarketingCampaignAction, bool> actionFilter = null,
			Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null)
		{
			// The set is copied out under read mode, so the action and condition lookups below run
			// after the lock is released and read other company-scoped DALs.
			var bindings = GetAllByMarketingCampaignId(mcId);
			// A null filter is passed on as is; how it is handled is decided by the action and
			// condition DALs.
			actions = DALs.ByCompany.Action[companyId].GetAllByBindingIds(bindings.Select(binding => binding.Id), actionFilter);
			conditions = DALs.ByCompany.Condition[companyId].GetAllByBindingIds(bindings.Select(binding => binding.Id), conditionFilter);

			return bindings;
		}

		/// <summary>
		/// Get bindings with actions and conditions by marketing campaign
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcId">Marketing campaign id</param>
		public async Task<(ISet<CachedMarketingCampaignActionConditionBinding>, Dictionary<Guid, CachedMarketingCampaignAction[]>, Dictionary<Guid, CachedMarketingCampaignActionCondition[]>)> GetBindingsWithActionsAndConditionsByMarketingCampaignAsync(short companyId, Guid mcId,
			Func<CachedMarketingCampaignAction, bool> actionFilter = null,
			Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null)
		{
			// The ids are copied into a list first, so the two awaited lookups each see the same
			// ids without enumerating the set again.
			var bindings = await GetAllByMarketingCampaignIdAsync(mcId);
			var bindingIds = bindings.Select(binding => binding.Id).ToList();
			var actions = await DALs.ByCompany.Action[companyId].GetAllByBindingIdsAsync(bindingIds, actionFilter);
			var conditions = await DALs.ByCompany.Condition[companyId].GetAllByBindingIdsAsync(bindingIds, conditionFilter);

			return (bindings, actions, conditions);
		}


		/// <summary>
		/// Get bindings with actions and conditions by marketing campaigns
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="actions">Actions grouped by ids</param>
		/// <param name="conditions">Conditions grouped by ids</param>
		public Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>> GetBindingsWithActionsAndConditionsByMarketingCampaigns(short companyId, IEnumerable<Guid> mcIds,
			out Dictionary<Guid, CachedMarketingCampaignAction[]> actions,
			out Dictionary<Guid, CachedMarketingCampaignActionCondition[]> conditions,
			Func<CachedMarketingCampaignAction, bool> actionFilter = null,
			Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null,
			Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			// Bindings are filtered before their ids are collected, so actions and conditions are
			// fetched only for bindings that pass bindingFilter.
			var bindingsByMc = GetBindingsByMarketingCampaigns(mcIds, bindingFilter);
			// A binding belongs to only one campaign in the index, so this list has no repeats
			// unless the same campaign id is passed twice.
			var bindingIds = bindingsByMc.Values.SelectMany(bindings => bindings.Select(binding => binding.Id)).ToList();
			actions = DALs.ByCompany.Action[companyId].GetAllByBindingIds(bindingIds, actionFilter);
			conditions = DALs.ByCompany.Condition[companyId].GetAllByBindingIds(bindingIds, conditionFilter);

			return bindingsByMc;
		}

		/// <summary>
		/// Get bindings with actions and conditions by marketing campaigns
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		public async Task<(Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>>, Dictionary<Guid, CachedMarketingCampaignAction[]>, Dictionary<Guid, CachedMarketingCampaignActionCondition[]>)> GetBindingsWithActionsAndConditionsByMarketingCampaignsAsync(short companyId, IEnumerable<Guid> mcIds,
			Func<CachedMarketingCampaignAction, bool> actionFilter = null,
			Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null,
			Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			var bindingsByMc = await GetBindingsByMarketingCampaignsAsync(mcIds, bindingFilter);
			var bindingIds = bindingsByMc.Values.SelectMany(bindings => bindings.Select(binding => binding.Id)).ToList();
			var actions = await DALs.ByCompany.Action[companyId].GetAllByBindingIdsAsync(bindingIds, actionFilter);
			var conditions = await DALs.ByCompany.Condition[companyId].GetAllByBindingIdsAsync(bindingIds, conditionFilter);

			return (bindingsByMc, actions, conditions);
		}

		/// <summary>
		/// The result holds only campaigns found in the index; a known campaign whose bindings all
		/// fail the filter still gets an empty list.
		/// </summary>
		public Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>> GetBindingsByMarketingCampaigns(IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			using (EnterReadMode())
				return GetBindingsByMarketingCampaignsInternal(mcIds, bindingFilter);
		}

		public async Task<Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>>> GetBindingsByMarketingCampaignsAsync(IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			using (await EnterReadModeAsync())
				return GetBindingsByMarketingCampaignsInternal(mcIds, bindingFilter);
		}

		/// <summary>
		/// Expects the caller to hold read mode. For a repeated campaign id, the same key is just
		/// written again, which gives a single entry.
		/// </summary>
		private Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>> GetBindingsByMarketingCampaignsInternal(IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter)
		{
			var result = new Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>>();

			foreach (var mcId in mcIds)
			{
				if (!MarketingCampaignIdIndex.TryGetValue(mcId, out var currentIds))
					continue;

				result[mcId] = currentIds
					.Select(id => Cache[id])
					.Where(binding => bindingFilter == null || bindingFilter(binding))
					.ToList();
			}

			return result;
		}

		/// <summary>
		/// Get bindings and actions grouped by marketing campaigns ids
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="actionFilter">Action filter</param>
		/// <param name="actions">Actions grouped by ids</param>
		public Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>> GetBindingsWithActionsByMarketingCampaigns(short companyId, IEnumerable<Guid> mcIds,
			out Dictionary<Guid, CachedMarketingCampaignAction[]> actions,
				Func<CachedMarketingCampaignAction, bool> actionFilter = null,
			Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			var bindingsByMc = GetBindingsByMarketingCampaigns(mcIds, bindingFilter);
			var bindingIds = bindingsByMc.Values.SelectMany(bindings => bindings.Select(binding => binding.Id)).ToList();
			actions = DALs.ByCompany.Action[companyId].GetAllByBindingIds(bindingIds, actionFilter);

			return bindingsByMc;
		}
		/// <summary>
		/// Get bindings and conditions grouped by marketing campaigns ids
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="conditionFilter">Condition filter</param>
		/// <param name="conditions">Conditions grouped by ids</param>
		public Dictionary<Guid, List<CachedMarketingCampaignActionConditionBinding>> GetBindingsWithConditionsByMarketingCampaigns(short companyId, IEnumerable<Guid> mcIds,
			out Dictionary<Guid, CachedMarketingCampaignActionCondition[]> conditions,
			Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null,
			Func<CachedMarketingCampaignActionConditionBinding, bool> bindingFilter = null)
		{
			var bindingsByMc = GetBindingsByMarketingCampaigns(mcIds, bindingFilter);
			var bindingIds = bindingsByMc.Values.SelectMany(bindings => bindings.Select(binding => binding.Id)).ToList();
			conditions = DALs.ByCompany.Condition[companyId].GetAllByBindingIds(bindingIds, conditionFilter);

			return bindingsByMc;
		}

		/// <summary>
		/// Get actions grouped by marketing campaigns ids
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="actionFilter">Action filter</param>
		public Dictionary<Guid, CachedMarketingCampaignAction[]> GetActionsByMarketingCampaigns(short companyId, IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignAction, bool> actionFilter = null)
		{
			// The binding filter is not applied here, so actions come from every binding of the
			// given campaigns.
			var bindings = GetAllIdsByMarketingCampaignIds(mcIds);
			return DALs.ByCompany.Action[companyId].GetAllByBindingIds(bindings, actionFilter);
		}

		/// <summary>
		/// Get actions grouped by marketing campaigns ids
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="actionFilter">Action filter</param>
		public async Task<Dictionary<Guid, CachedMarketingCampaignAction[]>> GetActionsByMarketingCampaignsAsync(short companyId, IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignAction, bool> actionFilter = null)
		{
			var bindings = await GetAllIdsByMarketingCampaignIdsAsync(mcIds);
			return await DALs.ByCompany.Action[companyId].GetAllByBindingIdsAsync(bindings, actionFilter);
		}

		/// <summary>
		/// Get conditions grouped by marketing campaigns ids
		/// </summary>
		/// <param name="companyId">Current company id</param>
		/// <param name="mcIds">Marketing campaigns ids</param>
		/// <param name="conditionFilter">Condition filter</param>
		public Dictionary<Guid, CachedMarketingCampaignActionCondition[]> GetConditionsByMarketingCampaigns(short companyId, IEnumerable<Guid> mcIds, Func<CachedMarketingCampaignActionCondition, bool> conditionFilter = null)
		{
			var bindings = GetAllIdsByMarketingCampaignIds(mcIds);
			return DALs.ByCompany.Condition[companyId].GetAllByBindingIds(bindings, conditionFilter);
		}
		#endregion
		#endregion
	}
}
