/*
 * Central data access for guests' private login info. It acts as a plain repository, a
 * max-revision source, and a sync source producing guests and referrers for POS (referrers in two
 * versions) and guests for RMS. Lookups resolve a guest by phone, email, login entry id or
 * specific login id, scoped by ICompany, OrganizationOrNetwork, a raw company id or a CallContext.
 * Further members migrate and merge guests between an organization and its network, mark guests
 * deleted or restore them, and report birthdays.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Guest;
using jalneLio.Domain.DataSync;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Implements ICompanySyncRepository four times with different item types. GuestForRms pairs
    /// with GuestsSyncRequest, while the three POS types share BatchedEntitiesInfo as their
    /// request.
    /// </summary>
    public interface IJalneLioPrivateLoginInfoRepository : 
        IRepository<JalneLioPrivateLoginInfo>,
        ICompanySyncRepository<GuestForPos, BatchedEntitiesInfo>,
        IMaxRevisionGetter,
        ICompanySyncRepository<GuestReferrerForPos, BatchedEntitiesInfo>,
        ICompanySyncRepository<GuestReferrerForPosV2, BatchedEntitiesInfo>,
        ICompanySyncRepository<GuestForRms, GuestsSyncRequest>
    {
        /// <summary>
        /// Returns a JalneLioLoginEntry rather than private login info, matching phone and password
        /// within one Organization.
        /// </summary>
        JalneLioLoginEntry GetByPhoneIfPasswordCorrect(
            ISession session, string phone, string password, Organization organization);

        /// <summary>
        /// The two methods take different scopes: ICompany here, OrganizationOrNetwork in the Try
        /// variant.
        /// </summary>
        IList<JalneLioPrivateLoginInfo> GetByLoginEntries(ISession session, ICollection<Guid> loginEntryIds, ICompany company);
        IList<JalneLioPrivateLoginInfo> TryGetByLoginEntries(ISession session, ICollection<Guid> loginEntryIds, OrganizationOrNetwork organizationOrNetwork);
        IList<Guid> GetIdsByLoginEntries(ISession session, ICollection<Guid> loginEntryIds, OrganizationOrNetwork organizationOrNetwork);

        /// <summary>
        /// Uses the same organization and network company id pair as GetGuestsWithConflicts and
        /// GetSpecificLoginIdsForAnonymousGuestsWithConflicts. Here batchSize defaults to null,
        /// while those methods require it.
        /// </summary>
        int MigrateGuestsWithoutConflicts(ISession session, short organizationCompanyId, short networkCompanyId, int? batchSize = null);
        /// <summary>
        /// Argument order matters: the first guest is toDelete, the second is mergeTarget.
        /// </summary>
        void MergeGuests(ISession session, JalneLioPrivateLoginInfo toDelete, JalneLioPrivateLoginInfo mergeTarget);

        IList<JalneLioPrivateLoginInfo> GetByCompany(ISession session, ICompany company);
        bool ExistsByCompany(ISession session, short companyId);
        string GetGuestPhone(ISession session, ICompanyGuestLinkedEntity guest);
        string GetGuestPhone(ISession session, short companyId, Guid loginEntryId);
        /// <summary>
        /// GetByPhone exists for the OrganizationOrNetwork and ICompany scopes; TryGetByPhone adds
        /// an overload for a raw short company id.
        /// </summary>
        JalneLioPrivateLoginInfo GetByPhone(ISession session, string phone, OrganizationOrNetwork organizationOrNetwork);
        JalneLioPrivateLoginInfo GetByPhone(ISession session, string phone, ICompany company);
        JalneLioPrivateLoginInfo TryGetByPhone(
            ISession session, string phone, OrganizationOrNetwork organizationOrNetwork);
        JalneLioPrivateLoginInfo TryGetByPhone(ISession session, string phone, ICompany company);
        GuestLoginEntryIdAndPhone TryGetGuestInfoByPhone(ISession session, string phone, ICompany company);
        JalneLioPrivateLoginInfo TryGetByPhone(ISession session, string phone, short companyId);
        IReadOnlyCollection<JalneLioPrivateLoginInfo> TryGetByPhones(ISession session, ICollection<string> phones, OrganizationOrNetwork organizationOrNetwork);
        JalneLioPrivateLoginInfo TryGetByEmail(ISession session, string email, OrganizationOrNetwork organizationOrNetwork);
        JalneLioPrivateLoginInfo TryGetByEmail(ISession session, string email, short companyId);
        /// <summary>
        /// Email lookups return a list for each scope, while TryGetByEmail returns a single entry.
        /// </summary>
        IList<JalneLioPrivateLoginInfo> GetAllByEmailIfExists(ISession session, string email, ICompany company);
        IList<JalneLioPrivateLoginInfo> GetAllByEmailIfExists(ISession session, string email, short companyId);
        IList<JalneLioPrivateLoginInfo> GetAllByEmailIfExists(ISession session, string email, OrganizationOrNetwork organizationOrNetwork);
        Guid? GetLoginEntryIdByPhoneIfExists(ISession session, string phone, OrganizationOrNetwork organizationOrNetwork);
        Guid? GetSliIdByPhoneIfExists(ISession session, string phone, ICompany company);

        JalneLioPrivateLoginInfo CheckAndSetPhoneToAnonymousGuest(
            ISession session, JalneLioPrivateLoginInfo pli, string phone, OrganizationOrNetwork organizationOrNetwork);

        ICollection<JalneLioPrivateLoginInfo> GetGuestsWithConflicts(
            ISession session, short organizationCompanyId, short networkCompanyId, int? batchSize);

        HashSet<Guid> GetSpecificLoginIdsForAnonymousGuestsWithConflicts(ISession session, short organizationCompanyId, short networkCompanyId, int? batchSize);

        IList<JalneLioPrivateLoginInfo> GetBySpecificLoginIds(ISession session, HashSet<Guid> specificLoginIds);
        JalneLioPrivateLoginInfo TryGetBySpecificLogin(ISession session, Guid specificLoginInfoId);
        JalneLioPrivateLoginInfo GetBySpecificLogin(ISession session, Guid specificLoginInfoId);
        GuestForNotification TryGetGuestForNotificationBySpecific(ISession session, Guid specificLoginInfoId);
        GuestLoginEntryIdAndPhone TryGetGuestInfoForSpecific(ISession session, Guid specificLoginInfoId);

        /// <summary>
        /// CallContext overloads replace the session and company arguments; their session-based
        /// twins take a short company id instead.
        /// </summary>
        JalneLioPrivateLoginInfo GetByLoginEntryId(CallContext context, Guid loginEntryId);

        GuestLoginEntryIdAndPhone TryGetGuestInfoByLoginEntryId(CallContext context, Guid loginEntryId);
        GuestLoginEntryIdAndPhone TryGetGuestInfoByLoginEntryId(ISession session, short companyId, Guid loginEntryId);
        bool IsAnonymized(ISession session, Guid loginEntryId, ICompany company);
        JalneLioPrivateLoginInfo TryGetByLoginEntryId(CallContext context, Guid loginEntryId);
        JalneLioPrivateLoginInfo TryGetByLoginEntryId(ISession session, short companyId, Guid loginEntryId);

        /// <summary>
        /// Accepts the scope as IOrganizationAndNetworkLinkedEntity, so any entity linked to an
        /// organization and network can be passed directly.
        /// </summary>
        JalneLioPrivateLoginInfo TryGetByLoginEntryId(
            ISession session, IOrganizationAndNetworkLinkedEntity organizationOrNetwork, Guid loginEntryId);

        JalneLioPrivateLoginInfo TryGetByLoginEntryId(ISession session, ICompany company, Guid loginEntryId);

        IReadOnlyCollection<JalneLioPrivateLoginInfo> GetByLoginEntryIds(
            ISession session, ICollection<Guid> loginEntryIds, ICompany company);
        /// <summary>
        /// The range bounds are DateTime, not DateTimeOffset, and the report covers a single
        /// organization id.
        /// </summary>
        IList<GuestBirthdaysReportItem> GetUsersWithBirthdays(ISession session, DateTime from, DateTime to, Guid organizationId);

        void Unsubscribe(ISession session, Guid privateLoginInfoId);

        /// <returns>Mark that guest is deleted. This guest should behave just like anonymous in <see cref="JalneLioPrivateLoginInfoValidator" /></returns>
        int MarkAsDeleted(ISession session, Company company, ICollection<Guid> loginEntryIds, long? revision = null);

        /// <summary>
        /// Counterpart of MarkAsDeleted, taking the same company, login entry ids and optional
        /// revision.
        /// </summary>
        int Restore(ISession session, Company company, ICollection<Guid> loginEntryIds, long? revision = null);

        /// <summary>
        /// Marked new so that calls through this interface resolve to this declaration rather than
        /// to an inherited member with the same signature.
        /// </summary>
        new long GetMaxRevision(ISession session);
    }
}
