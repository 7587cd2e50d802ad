using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.DAL;
using Brarovo.Framework.Common;

namespace jalneLio.Domain.DALV2 {

	/// <summary>Кэширующий DAO для единичной навигации в контейнер GuestChangedSubscription.</summary>
	public class GuestChangedSubscriptionDAL : DAL<CachedGuestChangedSubscription, jalneLio.Domain.BO.GuestChangedSubscription> {

		// CompanyId индекс.
		private Dictionary<short, List<Guid>> CompanyIdIndex = new Dictionary<short, List<Guid>>();

		/// <summary>
		/// Per-id cache of active subscriptions, filled lazily by
		/// GetActiveByOrganizationOrNetworkId and replaced with an empty map on every reindex so
		/// stale sets are never served after the cache changes.
		/// </summary>
		private ConcurrentDictionary<Guid, ISet<CachedGuestChangedSubscription>> activeSubscriptionsByOrganizationOrNetwork = new ConcurrentDictionary<Guid, ISet<CachedGuestChangedSubscription>>();

		internal GuestChangedSubscriptionDAL(ISessionManager sessionManager, ICacheConsistencyManager<jalneLio.Domain.BO.GuestChangedSubscription, CachedGuestChangedSubscription> consistencyManager) :
				base(sessionManager, Repositories.GuestChangedSubscription, consistencyManager) {
		} // ctor



		/// <summary>
		/// Rebuilds CompanyIdIndex from the whole cache, then runs ReindexCustom, which also drops
		/// the lazy per-organization cache; both steps must run together.
		/// </summary>
		protected override void Reindex() {
			// Индекс значений навигации CompanyId.
			CompanyIdIndex = Cache.Values.GroupBy(e => e.CompanyId).ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
			ReindexCustom();
		} // Reindex



		#region CompanyId


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CompanyId]</summary>
		public HashSet<CachedGuestChangedSubscription> GetAllByCompanyId(short key) {
			using (EnterReadMode()) {
				return GetAllByCompanyIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CompanyId], удовлетворяющие заданному (предикатному) фильтру.</summary>
		public HashSet<CachedGuestChangedSubscription> GetAllByCompanyId(short key, Func<CachedGuestChangedSubscription, bool> filter) {
			using (EnterReadMode()) {
				return GetAllByCompanyIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CompanyId] асинхронно.</summary>
		public async Task<HashSet<CachedGuestChangedSubscription>> GetAllByCompanyIdAsync(short key) {
			using (await EnterReadModeAsync()) {
				return GetAllByCompanyIdAsEnumerable(key).ToHashSetOrEmpty();
			}
		}


		/// <summary>Возвращает экземпляры, [связанные с заданным значением навигации CompanyId], удовлетворяющие заданному (предикатному) фильтру.</summary>
		public async Task<HashSet<CachedGuestChangedSubscription>> GetAllByCompanyIdAsync(short key, Func<CachedGuestChangedSubscription, bool> filter) {
			using (await EnterReadModeAsync()) {
				return GetAllByCompanyIdAsEnumerable(key).Where(filter).ToHashSetOrEmpty();
			}
		}



		/// <summary>
		/// Shared by the locked public lookups; callers must already hold the read lock, since the
		/// index and Cache may be swapped by a reindex. A missing key gives an empty sequence,
		/// never null.
		/// </summary>
		private IEnumerable<CachedGuestChangedSubscription> GetAllByCompanyIdAsEnumerable(short key) {
			List<Guid> ids;
			if (!CompanyIdIndex.TryGetValue(key, out ids)) {
				return Array.Empty<CachedGuestChangedSubscription>();
			}
			// Evaluated lazily, so the result must be materialized before the read lock is
			// released.
			return ids.Select(id => Cache[id]);
		} // GetAllByCompanyIdAsEnumerable


		/// <summary>Возвращает идентификаторы экземпляров, [связанных с заданным значением навигации CompanyId].</summary>
		public ICollection<Guid> GetAllIdsByCompanyId(short key) {
			using (EnterReadMode()) {
				List<Guid> ids;
				if (!CompanyIdIndex.TryGetValue(key, out ids)) {
					return Array.Empty<Guid>();
				}
				// Returns the index list itself, not a copy; callers must not modify it.
				return ids;
			}
		}


		/// <summary>Проверяет наличие хотя бы одного экземпляра, [связанного с заданным значением навигации CompanyId].</summary>
		public bool ExistsByCompanyId(short key) {
			using (EnterReadMode()) {
				// A key is only present when at least one entity has that CompanyId, so
				// ContainsKey is enough.
				return CompanyIdIndex.ContainsKey(key);
			}
		}


		/// <summary>Проверяет наличие хотя бы одного экземпляра, [связанного с заданным значением навигации CompanyId], асинхронно.</summary>
		public async Task<bool> ExistsByCompanyIdAsync(short key) {
			using (await EnterReadModeAsync()) {
				return CompanyIdIndex.ContainsKey(key);
			}
		}

		#endregion


		#region Custom section


		/// <summary>Возвращает подписки на обновления новостей организации с указанным
		/// идентификатором компании. Только неудалённые.</summary>
		public ISet<CachedGuestChangedSubscription> GetActiveByCompanyId(short companyId) {
			using (EnterReadMode()) {
				// Unlike GetAllActiveByCompanyId, this yields null rather than an empty set when
				// nothing matches.
				return GetAllByCompanyIdAsEnumerable(companyId)
						.Where(e => !e.IsDeleted)
						.ToHashSetOrNull();
			}
		}


		/// <summary>Возвращает подписки на обновления новостей организации или сети
		/// с указанным идентификатором. Только неудалённые.</summary>
		public ISet<CachedGuestChangedSubscription> GetActiveByOrganizationOrNetworkId(Guid organizationOrNetworkId) {
			// An organization attached to a network is resolved to the id used as the cache key,
			// so both ids share one entry.
			organizationOrNetworkId = Repositories.OrganizationNetworkBinding.GetOrganizationOrNetworkIdIfAttached(organizationOrNetworkId);
			// Looked up outside the read lock; if the id is neither a network nor an organization,
			// Organization.GetById decides the outcome before any caching happens.
			var companyId = DALs.Network.TryGetById(organizationOrNetworkId)?.CompanyId ?? DALs.Organization.GetById(organizationOrNetworkId).CompanyId;
			using (EnterReadMode()) {
				// A cached null is also returned here, so "no subscriptions" is remembered as
				// well.
				if (activeSubscriptionsByOrganizationOrNetwork.TryGetValue(organizationOrNetworkId, out var subscriptions)) {
					return subscriptions;
				}
				// A subscription matches by its NetworkId, or by OrganizationId only when it has
				// no NetworkId.
				subscriptions = GetAllByCompanyIdAsEnumerable(companyId)
						.Where(e => (e.NetworkId == organizationOrNetworkId || (e.NetworkId == null && e.OrganizationId == organizationOrNetworkId))
								&& !e.IsDeleted)
						.ToHashSetOrNull();
				// Written under the read lock only, hence the concurrent dictionary; two readers
				// may compute the same set and the last write wins.
				activeSubscriptionsByOrganizationOrNetwork[organizationOrNetworkId] = subscriptions;
				return subscriptions;
			}
		}


		/// <summary>Returns company Ids that have new subscriptions for guest data
		/// changes with maximum known revision greater than passed
		/// <paramref name="maxKnownRevision"/> value.</summary>
		public ISet<short> GetAllCompanyIdsByMaxKnownRevision(long maxKnownRevision) {
			// Runs over GetAll() without entering read mode here. Example: revisions 5, 7 and 9
			// with maxKnownRevision 6 give the companies of the last two.
			return GetAll().Values.Where(x => x.Revision > maxKnownRevision).Select(x => x.CompanyId).ToHashSetOrEmpty();
		}


		/// <summary>Возвращает неудалённые подписки на обновления новостей
		/// организаций с указанным идентификатором компании.</summary>
		public ISet<CachedGuestChangedSubscription> GetAllActiveByCompanyId(short key) {
			using (EnterReadMode()) {
				return GetAllByCompanyIdAsEnumerable(key)
						.Where(subscription => !subscription.IsDeleted)
						.ToHashSetOrEmpty();
			}
		}


		/// <summary>
		/// Resets the lazy per-organization cache after the base custom reindex.
		/// </summary>
		protected override void ReindexCustom() {
			base.ReindexCustom();
			activeSubscriptionsByOrganizationOrNetwork = new ConcurrentDictionary<Guid, ISet<CachedGuestChangedSubscription>>();
		}

		#endregion

	} // class GuestChangedSubscriptionDAL
} // namespace
