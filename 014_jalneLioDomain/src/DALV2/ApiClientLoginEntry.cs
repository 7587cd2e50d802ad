/*
 * Keeps in-memory indexes over cached API client login entries so they can be looked up by company
 * and by user name, and defines a cached wallet row projected from the database. For wallets,
 * ApplyJoins adds the organization join under the alias that the static projection's "cno."
 * columns read from, so both must be applied to the same query. For login entries, Reindex
 * rebuilds the company and user-name dictionaries from the cache. Every lookup reads those
 * dictionaries inside a read-mode scope. The block-info methods turn a user-name lookup into an
 * ApiLoginBlockInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using jalneLio.Common;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using NHibernate;
using NHibernate.Criterion;
using Brarovo.Framework.Common;
using daldeZa.Auth.Security;
using static jalneLio.Common.Hibernate.NHibernateExtensions;

namespace jalneLio.Domain.DALV2
{
    public class CachedWallet : CachedEntity<Wallet>, jalneLio.Domain.DAL.IWallet, jalneLio.Common.Domain.BO.DB.ICompanyIdLinkedEntity
    {
        /// <summary>
        /// Column list for loading a wallet: each wallet or organization column is aliased to the
        /// matching property name here, so the mapped name and the property must stay in step.
        /// </summary>
        public static readonly IProjection Projection;
        public static void ApplyJoins(IQueryOver<Wallet, Wallet> query)
        {
            // QueryOver takes the alias name from the field in the expression, so it becomes
            // "cno". Renaming that field would stop the "cno.Name" and "cno.ProgramType" strings
            // in the projection from resolving.
            query.JoinAlias(x => x.CorporateNutritionOrganization, () => cno);
        }
        /// <summary>
        /// Never assigned or read for data; it exists only so the alias expression in ApplyJoins
        /// has a typed member to name.
        /// </summary>
        private static readonly CorporateNutritionOrganization cno;
        public short CompanyId { get; private set; }
        /// <summary>
        /// True only for the LoyaltyProgram program type; every other type gives false.
        /// </summary>
        public bool IsInteger => ProgramType == ProgramType.LoyaltyProgram;
        public Guid CorporateNutritionOrganizationId { get; private set; }
        public string CustomBonusName { get; private set; }
        public bool IsActive { get; private set; }
        public string ProgramName { get; private set; }
        public long Revision { get; private set; }
        public ProgramType ProgramType { get; private set; }

        protected CachedWallet() { }

        static CachedWallet()
        {
            Projection = CachingProjectionList
                .Create()
                .Add(Projections.Property<Wallet>(x => x.Id), nameof(Id))
                .Add(Projections.Property<Wallet>(x => x.CompanyId), nameof(CompanyId))
                .Add(Projections.Property<Wallet>(x => x.CorporateNutritionOrganizationId), nameof(CorporateNutritionOrganizationId))
                .Add(Projections.Property<Wallet>(x => x.CustomBonusName), nameof(CustomBonusName))
                .Add(Projections.Property<Wallet>(x => x.IsActive), nameof(IsActive))
                .Add(Projections.Property("cno.Name"), nameof(ProgramName))
                .Add(Projections.Property("cno.ProgramType"), nameof(ProgramType))
                .Add(Projections.Property<Wallet>(x => x.Revision), nameof(Revision));
        }
    }
    public class ApiClientLoginEntryDAL : DAL<CachedApiClientLoginEntry, ApiClientLoginEntry>
    {
        /// <summary>
        /// Matches case-insensitively on a substring of either UserName or StringKey, and skips
        /// StringKey when it is null. For example, "abc" matches a user name of "xABCy". Null or
        /// empty input throws before the read lock is taken.
        /// </summary>
        public IReadOnlyDictionary<Guid, CachedApiClientLoginEntry> FilterByName(string filter)
        {
            if (filter.IsNullOrEmpty())
                throw new ArgumentException("filter is null or empty");

            using (EnterReadMode())
                return Cache.Values
                    .Where(e => e.UserName.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 || (e.StringKey != null && e.StringKey.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0))
                    .ToDictionary(e => e.Id, e => e);
        }

        public ApiLoginBlockInfo GetApiLoginBlockInfo(string userName)
        {
            return ToApiLoginBlockInfo(TryGetByUserName(userName));
        }
        public async Task<ApiLoginBlockInfo> GetApiLoginBlockInfoAsync(string userName)
        {
            return ToApiLoginBlockInfo(await TryGetByUserNameAsync(userName));
        }
        /// <summary>
        /// Maps a lookup result to block info in a fixed order. A missing entry gives (false). A
        /// PosClient gets (true) with a fixed message whatever its state. Any other entry gets true
        /// only when its state is Unblocked, and passes its stored BlockReason through.
        /// </summary>
        private static ApiLoginBlockInfo ToApiLoginBlockInfo(CachedApiClientLoginEntry apiLogin)
        {
            if (apiLogin == null)
                return new ApiLoginBlockInfo(false);
            if (apiLogin.ApiClientType == ApiClientType.PosClient)
                return new ApiLoginBlockInfo(true, "User does not have any access rights to the API.");

            return new ApiLoginBlockInfo(apiLogin.ApiClientState == ApiClientState.Unblocked, apiLogin.BlockReason);
        }

        /// <summary>
        /// Selects every Licensed entry in the cache with no IsDeleted check, so deleted entries
        /// are included.
        /// </summary>
        public IEnumerable<CachedApiClientLoginEntry> GetLicensedApiClients()
        {
            using (EnterReadMode())
                return Cache.Values.Where(acle => acle.ApiClientType == ApiClientType.Licensed);
        }
        public IEnumerable<CachedApiClientLoginEntry> GetPosTypeApiClients(short companyId)
        {
            // Passes getDeleted: true, so deleted POS clients for the company are returned too.
            return GetAllByCompanyId(companyId, getDeleted: true)
                .Where(acle => acle.ApiClientType == ApiClientType.PosClient);
        }
        /// <summary>
        /// Maps a company id to the ids of its entries. Entries with a null CompanyId are left out,
        /// so they can't be found through the company lookups.
        /// </summary>
        Dictionary<short?, List<Guid>> CompanyIdIndex = new Dictionary<short?, List<Guid>>();
        /// <summary>
        /// Uses the default string comparer, so user-name lookups are exact and case-sensitive,
        /// unlike FilterByName.
        /// </summary>
        Dictionary<string, CachedApiClientLoginEntry> UserNameIndex = new Dictionary<string, CachedApiClientLoginEntry>();
        internal ApiClientLoginEntryDAL(ISessionManager sessionManager, ICacheConsistencyManager<ApiClientLoginEntry,CachedApiClientLoginEntry> consistencyManager) :
            base(sessionManager, Domain.DAL.Repositories.ApiClientLoginEntry, consistencyManager) { }
        /// <summary>
        /// Replaces both dictionaries with new instances instead of editing them. ToDictionary on
        /// UserName throws if two cached entries share a user name or one has a null user name.
        /// ReindexCustom runs only after both indexes are replaced.
        /// </summary>
        protected override void Reindex()
        {
            CompanyIdIndex = Cache.Values
                .Where(e => e.CompanyId != null)
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.Id).ToList());
            UserNameIndex = Cache.Values.ToDictionary(e => e.UserName);

            ReindexCustom();
        }
        public HashSet<CachedApiClientLoginEntry> GetAllByCompanyId(short key, bool getDeleted)
        {
            using (EnterReadMode())
                return GetAllByCompanyIdAsEnumerable(key, getDeleted).ToHashSetOrEmpty();
        }
        public HashSet<CachedApiClientLoginEntry> GetAllByCompanyId(short key, bool getDeleted, Func<CachedApiClientLoginEntry, bool> filter)
        {
            using (EnterReadMode())
                return GetAllByCompanyIdAsEnumerable(key, getDeleted).Where(filter).ToHashSetOrEmpty();
        }
        public async Task<HashSet<CachedApiClientLoginEntry>> GetAllByCompanyIdAsync(short key, bool getDeleted)
        {
            using (await EnterReadModeAsync())
                return GetAllByCompanyIdAsEnumerable(key, getDeleted).ToHashSetOrEmpty();
        }
        public async Task<HashSet<CachedApiClientLoginEntry>> GetAllByCompanyIdAsync(short key, bool getDeleted, Func<CachedApiClientLoginEntry, bool> filter)
        {
            using (await EnterReadModeAsync())
                return GetAllByCompanyIdAsEnumerable(key, getDeleted).Where(filter).ToHashSetOrEmpty();
        }
        /// <summary>
        /// Lazy sequence that looks up each indexed id in Cache. Callers must materialize it while
        /// still in read mode, which each public overload does with ToHashSetOrEmpty. For example,
        /// ids [a, b] with b deleted give {a} when getDeleted is false and {a, b} when it is true.
        /// </summary>
        IEnumerable<CachedApiClientLoginEntry> GetAllByCompanyIdAsEnumerable(short key, bool getDeleted)
        {
            if (!CompanyIdIndex.TryGetValue(key, out var ids)) return Array.Empty<CachedApiClientLoginEntry>();
            var result = ids.Select(id => Cache[id]);
            if (!getDeleted) result = result.Where(e => !e.IsDeleted);
            return result;
        }
        public ICollection<Guid> GetAllIdsByCompanyId(short key)
        {
            using (EnterReadMode())
                return CompanyIdIndex.TryGetValue(key, out var collection) ? (ICollection<Guid>)collection : Array.Empty<Guid>();
        }
        public bool ExistsByCompanyId(short key)
        {
            // True even if every entry for the company is deleted, because the index isn't
            // filtered by IsDeleted.
            using (EnterReadMode())
                return CompanyIdIndex.ContainsKey(key);
        }
        public async Task<bool> ExistsByCompanyIdAsync(short key)
        {
            using (await EnterReadModeAsync())
                return CompanyIdIndex.ContainsKey(key);
        }

        public CachedApiClientLoginEntry TryGetByUserName(string key)
        {
            // A null key throws ArgumentNullException from the dictionary lookup rather than
            // returning null.
            using (EnterReadMode())
                return UserNameIndex.TryGetValue(key, out var result) ? result : null;
        }
        public bool TryGetByUserName(string key, out CachedApiClientLoginEntry value)
        {
            using (EnterReadMode())
                return UserNameIndex.TryGetValue(key, out value);
        }
        public CachedApiClientLoginEntry GetByUserName(string key)
        {
            // Wraps the nullable lookup and turns a miss into InvalidOperationException naming the
            // user name.
            return TryGetByUserName(key) ??
                   throw new InvalidOperationException("Entity of type 'CachedApiClientLoginEntry' not found by UserName = '" + key + "'.");
        }
        public bool ExistsByUserName(string key)
        {
            using (EnterReadMode())
                return UserNameIndex.ContainsKey(key);
        }
        public async Task<CachedApiClientLoginEntry> TryGetByUserNameAsync(string key)
        {
            using (await EnterReadModeAsync())
                return UserNameIndex.TryGetValue(key, out var result) ? result : null;
        }
        public async Task<CachedApiClientLoginEntry> GetByUserNameAsync(string key)
        {
            return await TryGetByUserNameAsync(key) ??
                   throw new InvalidOperationException("Entity of type 'CachedApiClientLoginEntry' not found by UserName = '" + key + "'.");
        }
        public async Task<bool> ExistsByUserNameAsync(string key)
        {
            using (await EnterReadModeAsync())
                return UserNameIndex.ContainsKey(key);
        }

    }
}
