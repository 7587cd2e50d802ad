/*
 * Declares storage access for specific login info records, which tie a login entry to a company,
 * network or organization. Every method works in an NHibernate session the caller supplies.
 * Single-record lookups come in several overloads keyed by company object, company id, network
 * plus organization, or OrganizationOrNetwork. Bulk reads run in batches keyed by creation time
 * and id, with out parameters or a returned BatchByDateAndId carrying the position for the next
 * call.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Besides the generic repository it implements IMaxRevisionGetter; MarkAsDeleted and Restore
    /// below also accept an optional revision.
    /// </summary>
    public interface ISpecificLoginInfoRepository : IRepository<SpecificLoginInfo>, IMaxRevisionGetter
    {
        /// <summary>
        /// These four overloads find one record by login entry from different inputs: network and
        /// organization, a linked entity, a company object, or a raw company id.
        /// </summary>
        SpecificLoginInfo GetIfExists(ISession session, Network network, Organization organization, ILoginEntryLinkedEntity loginEntry);

        SpecificLoginInfo GetIfExists(ISession session, IOrganizationAndNetworkLinkedEntity organizationOrNetwork,
            Guid loginEntryId);

        SpecificLoginInfo GetIfExists(ISession session, ICompany company, Guid loginEntryId);
        SpecificLoginInfo GetIfExists(ISession session, short companyId, Guid loginEntryId);

        bool ExistsByLoginEntryId(ISession session, short companyId, Guid loginEntryId);
        
        /// <summary>
        /// The Try variant returns Guid?, leaving room for no match, while GetIdForLoginEntryId
        /// returns a plain Guid.
        /// </summary>
        Guid? TryGetIdForLoginEntryId(ISession session, ICompany company, Guid loginEntryId);
        Guid GetIdForLoginEntryId(ISession session, ICompany company, Guid loginEntryId);

        /// <summary>
        /// One overload takes network and organization separately, the other a single
        /// OrganizationOrNetwork; both take the login entry as a linked entity.
        /// </summary>
        SpecificLoginInfo GetOrCreate(ISession session, Network network, Organization organization,
            ILoginEntryLinkedEntity loginEntry);

        SpecificLoginInfo GetOrCreate(ISession session, OrganizationOrNetwork organizationOrNetwork,
            ILoginEntryLinkedEntity loginEntry);

        /// <summary>
        /// The GetByLoginEntries overloads differ in key collection and scope: an ICollection with
        /// OrganizationOrNetwork, or an ISet with a company, which GetExistingByLoginEntries also
        /// takes.
        /// </summary>
        IList<SpecificLoginInfo> GetByLoginEntries(ISession session, ICollection<Guid> loginEntryIds,
            OrganizationOrNetwork organizationOrNetwork);

        IList<SpecificLoginInfo> GetByLoginEntries(ISession session, ISet<Guid> loginEntryIds, ICompany company);
     
        IList<SpecificLoginInfo> GetExistingByLoginEntries(ISession session, ISet<Guid> loginEntryIds, ICompany company);

        /// <summary>
        /// GetByLoginEntry takes no company at all, while the two GetByLoginEntryAndCompany
        /// overloads narrow the lookup by company object or company id.
        /// </summary>
        SpecificLoginInfo GetByLoginEntry(ISession session, Guid loginEntryId);
        SpecificLoginInfo GetByLoginEntryAndCompany(ISession session, ICompany company, Guid loginEntryId);
        SpecificLoginInfo GetByLoginEntryAndCompany(ISession session, Int16 companyId, Guid loginEntryId);

        /// <summary>
        /// includeDeleted defaults to true in these company-wide reads and in GetSpecificLogins and
        /// GetSpecificLoginsCount, but to false in GetSpecificLoginsBatch and GetCount, so leaving
        /// it out changes what is returned from one method to the next.
        /// </summary>
        IList<Guid> GetAllLoginEntryIds(ISession session, ICompany company, Boolean includeDeleted = true);
        IList<SpecificLoginInfo> GetAllSpecificLogins(ISession session, Network network, Organization organization, Boolean includeDeleted = true);
        IList<SpecificLoginInfo> GetAllSpecificLogins(ISession session, ICompany company, Boolean includeDeleted = true);
        IList<SpecificLoginInfo> GetAllSpecificLogins(ISession session, Int16 companyId, Boolean includeDeleted = true);
        /// <summary>
        /// Batches are keyed by a creation time plus an optional last known id, which is nullable
        /// so a batch can be requested without one.
        /// </summary>
        IList<SpecificLoginInfo> GetSpecificLoginsBatch(ISession session, ICompany company, Int32 batchSize, DateTime whenCreated, Guid? lastKnownId = null, Boolean includeDeleted = false);
        IList<PeriodicSpecificLoginInfo> GetPeriodicSpecificLoginsBatch(ISession session, ICompany company, Int32 batchSize, DateTime whenCreated, Guid? lastKnownId = null);
        IList<SpecificLoginInfo> GetByPeriodAndOrganizationOrNetwork(ISession session, OrganizationOrNetwork organizationOrNetwork, DateTime dateFrom, DateTime dateTo);

        IList<SpecificLoginInfo> GetAllSpecificLogins(ISession session, JalneLioLoginEntry loginEntry);
        IList<SpecificLoginInfo> GetSpecificLogins(ISession session, ICollection<Guid> loginEntryIds, ICompanyIdLinkedEntity companyIdLinkedEntity, Boolean includeDeleted = true);
        IList<SpecificLoginInfo> GetSpecificLogins(ISession session, Company company);
        IList<Guid> GetLoginEntryIdsByCompany(ISession session, Int16 companyId);
        
        Int32 GetSpecificLoginsCount(ISession session, ICompany company, Boolean includeDeleted = true);
        Int32 GetSpecificLoginsCount(ISession session, Int16 companyId, Boolean includeDeleted = true);

        IDictionary<Guid, Guid> GetLoginEntryIds(ISession session, IEnumerable<ISpecificLoginInfoLinkedEntity> entities);
        
        /// <summary>
        /// Returns id pairs for a set of login entry ids within one company, counting deleted
        /// records unless includeDeleted is set to false.
        /// </summary>
        IList<GuidPair> GetIdPairsByLoginEntryIds(ISession session,
            HashSet<Guid> loginEntryIds,
            ICompanyIdLinkedEntity companyIdLinkedEntity,
            Boolean includeDeleted = true);

        /// <summary>
        /// Takes an organization company id and a network company id and returns an Int32 count;
        /// batchSize is nullable and defaults to null.
        /// </summary>
        Int32 MigrateGuestsWithoutConflicts(ISession session, Int16 organizationCompanyId, Int16 networkCompanyId, Int32? batchSize = null);

        /// <summary>
        /// Takes the record to delete and the merge target, plus a PosSyncMode and a
        /// GuestCategoryMasksUsage setting.
        /// </summary>
        void MergeGuests(
            ISession session,
            SpecificLoginInfo toDelete,
            SpecificLoginInfo mergeTarget,
            Common.Enums.PosSyncMode posSyncMode,
            GuestCategoryMasksUsage guestCategoryMasksUsage);

        SpecificLoginInfo CreateUser(
            ISession session,
            OrganizationOrNetwork organizationOrNetwork,
            ILoginEntryLinkedEntity loginEntry);

        /// <summary>
        /// Both batched reads share one selection, returning entities here and ids in the next
        /// method; the out parameters report the last creation time and id reached, both nullable,
        /// and delivery guests are excluded by default.
        /// </summary>
        IList<ISpecificLoginInfoLinkedEntity> GetAllBatchedSpecificLogins(
            ISession session,
            Int16 companyId,
            Int32 batchSize,
            BatchByDateAndId batchInfo,
            out DateTime? resultLastWhenCreated,
            out Guid? resultLastSliId,
            Boolean excludeDeliveryGuests = true);

        IList<Guid> GetAllBatchedSpecificLoginIds(
            ISession session,
            Int16 companyId,
            Int32 batchSize,
            BatchByDateAndId batchInfo,
            out DateTime? resultLastWhenCreated,
            out Guid? resultLastSliId,
            Boolean excludeDeliveryGuests = true);

        Int32 GetActiveAmountByCompany(ISession session, ICompany company);

        /// <summary>
        /// Unlike GetSpecificLoginsCount, this count leaves deleted records out unless
        /// includeDeleted is true.
        /// </summary>
        Int32 GetCount(ISession session, Int16 companyId, Boolean includeDeleted = false);

        IList<Guid> GetDeliveryGuestsIds(ISession session, ICompany company);

        IList<Guid> GetIdsByCompanyId(ISession session, short companyId);

        /// <summary>
        /// The first two overloads pair by record id, optionally limited to a set of ids;
        /// GetLoginEntryIdsWithGuestCategoryIds pairs by login entry id, returns a List rather than
        /// an IList, and skips deleted categories by default.
        /// </summary>
        IList<GuidPair> GetIdsWithGuestCategoryIds(ISession session, ICompany company);
        IList<GuidPair> GetIdsWithGuestCategoryIds(ISession session, ICompany company, HashSet<Guid> specificLoginInfoIds);
        List<GuidPair> GetLoginEntryIdsWithGuestCategoryIds(ISession session, ICompany company, HashSet<Guid> loginEntryIds, bool includeDeletedCategories = false);

        IList<Guid> GetLoginEntryIdsByGuestCategory(ISession session, Guid categoryId);
        /// <summary>
        /// onlyActiveCategories filters the category ids; GetLoginEntryByAnyGuestCategoryCount
        /// takes the same arguments and returns an int count instead of the ids.
        /// </summary>
        IList<Guid> GetLoginEntryIdsByAnyGuestCategory(ISession session, bool onlyActiveCategories, Guid[] categoryIds);
        int GetLoginEntryByAnyGuestCategoryCount(ISession session, bool onlyActiveCategories, Guid[] categoryIds);

        IList<Guid> GetIdsByGuestCategory(ISession session, Guid categoryId);

        IList<SpecificLoginInfo> GetByCreationDate(ISession session, ICompany company, Guid lastKnownId, DateTime dateFrom, int batchSize);

        /// <summary>
        /// Applies an inclusion mask and an exclusion mask to one record's guest categories, given
        /// the matching category lists and a DaldeZaLoginEntry.
        /// </summary>
        void UpdateGuestCategoriesByMask(ISession session, SpecificLoginInfo sli, long inclusionMask, long exclusionMask, DaldeZaLoginEntry daldeZaUser, List<GuestCategory> includeCategories, List<GuestCategory> excludeCategories);
        IList<SpecificLoginInfo> GetByCategoriesMasks(ISession session, ICompany company, long mask);

        /// <summary>
        /// MarkAsDeleted and Restore act on a collection of login entry ids within one company,
        /// return an int count, and take an optional revision.
        /// </summary>
        int MarkAsDeleted(ISession session, Int16 companyId, ICollection<Guid> loginEntryIds, long? revision = null);
        int Restore(ISession session, Int16 companyId, ICollection<Guid> loginEntryIds, long? revision = null);

        HashSet<Guid> GetIds(ISession session, Int16 companyId, ICollection<Guid> loginEntryIds);
        
        /// <summary>
        /// Both mask operations take a batch size; ExcludeGuestsFromCategoriesByMasks defaults it
        /// to 0.
        /// </summary>
        int CleanCategoriesMasks(ISession session, ICompany company, int batchSize);
        
        int ExcludeGuestsFromCategoriesByMasks(ISession session, Company company, long categoriesMask, int batchSize = 0);

        /// <summary>
        /// Builds the next BatchByDateAndId from the last creation time and id, both nullable;
        /// excludeDeliveryGuests defaults to false here but to true in the batched reads above, so
        /// pass it explicitly to keep the two in step.
        /// </summary>
        BatchByDateAndId GetNextBatchInfo(
            ISession session,
            Int16 companyId,
            int batchSize,
            DateTime? lastWhenCreated,
            Guid? lastId,
            bool excludeDeliveryGuests = false);
    }
}
