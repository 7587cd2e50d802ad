using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Brarovo.Framework.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DALV2
{
	/// <summary>
	/// Cached redirections, indexed by organization id; unlike the binding DAL, this one is not
	/// company-linked and keeps no company index.
	/// </summary>
	public class MergedOrganizationGuestRedirectionDAL : DAL<CachedMergedOrganizationGuestRedirection, MergedOrganizationGuestRedirection>
	{
		/// <summary>
		/// Holds ids that resolve through Cache, so reads must happen under read mode; the whole
		/// index is replaced on reindex.
		/// </summary>
		private Dictionary<Guid, List<Guid>> OrganizationIdIndex = new Dictionary<Guid, List<Guid>>();

		internal MergedOrganizationGuestRedirectionDAL(ISessionManager sessionManager, ICacheConsistencyManager<MergedOrganizationGuestRedirection, CachedMergedOrganizationGuestRedirection> consistencyManager)
					: base(sessionManager, Repositories.MergedOrganizationGuestRedirection, consistencyManager)
		{
		}
		protected override void Reindex()
		{
			// Organizations without redirections get no key, and the lookups treat that as empty
			// or false.
			OrganizationIdIndex = Cache.Values.GroupBy(e => e.OrganizationId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			ReindexCustom();
		}

		#region By OrganizationId

		/// <summary>
		/// Get enumerable collection of MergedOrganizationGuestRedirection by OrganizationId key
		/// </summary>
		/// <param name="key">OrganizationId</param>
		public HashSet<CachedMergedOrganizationGuestRedirection> GetAllByOrganizationId(Guid key)
		{
			// The lazy helper sequence is copied into the set before the lock is released.
			using (EnterReadMode())
				return GetAllByOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
		}

		/// <summary>
		/// Get filtered enumerable collection of MergedOrganizationGuestRedirection by OrganizationId key
		/// </summary>
		/// <param name="key">OrganizationId</param>
		/// <param name="filter">Filter delegate</param>
		public HashSet<CachedMergedOrganizationGuestRedirection> GetAllByOrganizationId(Guid key, Func<CachedMergedOrganizationGuestRedirection, bool> filter)
		{
			using (EnterReadMode())
				return GetAllByOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
		}


		/// <summary>
		/// Get enumerable collection of MergedOrganizationGuestRedirection by OrganizationId key
		/// </summary>
		/// <param name="key">OrganizationId</param>
		public async Task<HashSet<CachedMergedOrganizationGuestRedirection>> GetAllByOrganizationIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
				return GetAllByOrganizationIdAsEnumerable(key).ToHashSetOrEmpty();
		}

		/// <summary>
		/// Get filtered enumerable collection of MergedOrganizationGuestRedirection by OrganizationId key
		/// </summary>
		/// <param name="key">OrganizationId</param>
		/// <param name="filter">Filter delegate</param>
		public async Task<HashSet<CachedMergedOrganizationGuestRedirection>> GetAllByOrganizationIdAsync(Guid key, Func<CachedMergedOrganizationGuestRedirection, bool> filter)
		{
			using (await EnterReadModeAsync())
				return GetAllByOrganizationIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
		}

		/// <summary>
		/// This is lazy and reads Cache, so it must be enumerated inside read mode; a missing id in
		/// Cache throws.
		/// </summary>
		private IEnumerable<CachedMergedOrganizationGuestRedirection> GetAllByOrganizationIdAsEnumerable(Guid key)
		{
			if (!OrganizationIdIndex.TryGetValue(key, out var ids))
				return Array.Empty<CachedMergedOrganizationGuestRedirection>();

			return ids.Select(id => Cache[id]);
		}

		/// <summary>
		/// Get ids of entities by OrganizationId key
		/// </summary>
		/// <param name="key">OrganizationId</param>
		public ICollection<Guid> GetAllIdsByOrganizationId(Guid key)
		{
			// The stored list is handed out, not a copy, and must not be changed by callers.
			using (EnterReadMode())
				return OrganizationIdIndex.TryGetValue(key, out var ids) ? ids : Array.Empty<Guid>();
		}

		/// <summary>
		/// Check any entity by OrganizationId key existence
		/// </summary>
		/// <param name="key">OrganizationId</param>
		public bool ExistsByOrganizationId(Guid key)
		{
			using (EnterReadMode())
				return OrganizationIdIndex.ContainsKey(key);
		}

		/// <summary>
		/// Check any entity by OrganizationId key existence
		/// </summary>
		/// <param name="key">OrganizationId</param>
		public async Task<bool> ExistsByOrganizationIdAsync(Guid key)
		{
			using (await EnterReadModeAsync())
				return OrganizationIdIndex.ContainsKey(key);
		}
		#endregion
	}
}
