/*
 * Declares data access for DaldeZa login entries on top of the generic login repository, with
 * every call running in an NHibernate ISession the caller supplies. Lookups find an entry by user
 * name, phone or external-application id. Permission checks take an entry and a DaldeZaPermissions
 * mask and decide whether an organization, network, company id or legal entity is acceptable.
 * Related members list the other login entries, access scopes and business-user permissions that
 * entry can reach. The IsAcceptable overloads accept the read-only IDaldeZaLoginEntry, while most
 * other members need the concrete DaldeZaLoginEntry.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using jalneLio.Domain.DataSync;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IDaldeZaLoginRepository : ILoginRepository<DaldeZaLoginEntry>
    {
        DaldeZaLoginEntry GetByNameWithRoles(ISession session, string userName);
        DaldeZaLoginEntry TryGetByNameWithRoles(ISession session, string userName);
        DaldeZaLoginEntry CreateLoginEntryWithAdminGlobalRoles(ISession session, string userName, string password);
        /// <summary>
        /// Overload pair that both take a permissions mask: one starts from an already loaded
        /// entry, the other only from a user name.
        /// </summary>
        IList<AccessScopeInfo> GetDaldeZaAccessScopeInfo(ISession session, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permissionsMask);
        IList<AccessScopeInfo> GetDaldeZaAccessScopeInfo(ISession session, string userName, DaldeZaPermissions permissionsMask);

        bool UserHasRightsToAppleGoogleWalletModule(
            ISession session, DaldeZaLoginEntry loginEntry);

        /// <summary>
        /// Callers that omit checkUserIsNotDeleted get the value true.
        /// </summary>
        IList<BizUserPermissions> GetBizUserPermissions(
            ISession session, DaldeZaLoginEntry loginEntry, DaldeZaPermissions permissions, bool checkUserIsNotDeleted = true);

        IList<DaldeZaLoginEntry> GetAcceptableDaldeZaLoginEntriesForUser(ISession session, DaldeZaLoginEntry loginEntry, bool hideDeleted);
        /// <summary>
        /// The previous method takes a hideDeleted flag, but this method and the by-organization
        /// variant take showInactive, so the flags read in opposite senses.
        /// </summary>
        IList<DaldeZaLoginEntry> GetAcceptableDaldeZaLoginEntriesForUserAndOrganizations(ISession session, DaldeZaLoginEntry loginEntry, ISet<Guid> organizationIds, bool showInactive);

        DaldeZaLoginEntry GetByPhoneIfExists(ISession session, string phoneNumber);
        bool IsAcceptable(
            ISession session, IDaldeZaLoginEntry loginEntry, Organization organization, DaldeZaPermissions permissions);
        bool IsAcceptable(
            ISession session, IDaldeZaLoginEntry loginEntry, Network network, DaldeZaPermissions permissions);
        bool IsAcceptable(
            ISession session, IDaldeZaLoginEntry loginEntry, Guid organizationOrNetworkId, DaldeZaPermissions permissions);
        bool IsAcceptable(ISession session, IDaldeZaLoginEntry loginEntry, short companyId, DaldeZaPermissions permissions);

        // не передавайте сюда юрлица дочерних компаний сети, проверяйте организации
        bool IsAcceptable(ISession session, IDaldeZaLoginEntry loginEntry, LegalEntity legalEntity, DaldeZaPermissions permissions);
        bool IsLegalEntityAcceptable(ISession session, IDaldeZaLoginEntry loginEntry, Guid legalEntityId, DaldeZaPermissions permissions);

        IList<DaldeZaLoginEntry> GetAcceptableDaldeZaLoginEntriesByOrganization(
            ISession session, DaldeZaLoginEntry loginEntry, Organization organization, bool showInactive);

        IList<DaldeZaLoginEntry> GetAllUsersByRole(ISession session, DaldeZaGlobalRoles role);
        DaldeZaLoginEntry GetByIdForExternalApplications(ISession session, string idForExternalApplications);
        bool IsGuestAccessible(ISession session, DaldeZaLoginEntry loginEntry, OrganizationOrNetwork organizationOrNetwork);
        IList<Guid> GetLoginEntryIdsBelongingToGivenCompanyOnly(ISession session, OrganizationOrNetwork organizationOrNetwork);
    }
}
