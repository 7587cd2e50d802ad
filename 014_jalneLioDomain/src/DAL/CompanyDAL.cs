/*
 * Translates between a company's short id and the Guid of the network or organization that
 * represents it, and reads per-company settings from the pattern organization link. Every lookup
 * asks the network store first and falls back to organizations only when no network matches, so a
 * network wins if both exist. Try methods return null when nothing matches, while the Get methods
 * throw. The async variants keep the same order and await the organization query only after the
 * network lookup returns null.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Common.Exceptions;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace jalneLio.Domain.DAL
{
    public class CompanyDAL
    {
        public Guid? TryGetOrganizationOrNetworkIdByCompany(ICompany company) =>
            DALs.Network.TryGetByCompanyId(company.Id)?.Id ??
            DALs.Organization.GetAllByCompanyId(company.Id).SingleOrDefault()?.Id;

        /// <summary>
        /// Throws KeyNotFoundException when neither a network nor a single organization matches the
        /// company.
        /// </summary>
        public Guid GetOrganizationOrNetworkIdByCompany(ICompany company) =>
            this.TryGetOrganizationOrNetworkIdByCompany(company) ??
            throw new KeyNotFoundException($"No company with Id {company.Id} found");

        public Guid? TryGetOrganizationOrNetworkIdByCompanyId(short companyId) =>  
            DALs.Network.TryGetByCompanyId(companyId)?.Id ??
            DALs.Organization.GetAllByCompanyId(companyId).SingleOrDefault()?.Id;

        /// <summary>
        /// Returns null both for a network company and for a company with no organization, so a
        /// null alone does not tell the two apart.
        /// </summary>
        public Guid? TryGetOrganizationIdOrNullForNetwork(short companyId) =>
            this.TryGetNetworkId(companyId).HasValue ? null :
            DALs.Organization.GetAllByCompanyId(companyId).SingleOrDefault()?.Id;

        public Guid? TryGetNetworkId(short companyId) => DALs.Network.TryGetByCompanyId(companyId)?.Id;

        public Guid GetOrganizationOrNetworkIdByCompanyId(short companyId) =>
            this.TryGetOrganizationOrNetworkIdByCompanyId(companyId) ??
            throw new KeyNotFoundException($"No company with Id {companyId} found");

        public async Task<Guid?> TryGetOrganizationOrNetworkIdByCompanyIdAsync(short companyId) =>
            (await DALs.Network.TryGetByCompanyIdAsync(companyId))?.Id ??
            (await DALs.Organization.GetAllByCompanyIdAsync(companyId)).SingleOrDefault()?.Id;

        public async Task<Guid> GetOrganizationOrNetworkIdByCompanyIdAsync(short companyId) =>
            await this.TryGetOrganizationOrNetworkIdByCompanyIdAsync(companyId) ??
            throw new KeyNotFoundException($"No company with Id {companyId} found");

        public short? TryGetIdByOrganizationOrNetworkId(Guid organizationOrNetworkId) =>  
            DALs.Network.TryGetById(organizationOrNetworkId)?.CompanyId ??
            DALs.Organization.TryGetById(organizationOrNetworkId)?.CompanyId;

        /// <summary>
        /// Unlike the company-id lookups, a miss here throws CommonKeyNotFoundException rather than
        /// KeyNotFoundException.
        /// </summary>
        public short GetIdByOrganizationOrNetworkId(Guid organizationOrNetworkId) => 
            DALs.Network.TryGetById(organizationOrNetworkId)?.CompanyId ?? 
            (DALs.Organization.TryGetById(organizationOrNetworkId) ??
            throw new CommonKeyNotFoundException($"No organization/network with Id {organizationOrNetworkId} found")).CompanyId;

        /// <summary>
        /// Wraps only the resolved company id in a CompanyLink; the lookup throws first if the Guid
        /// is unknown.
        /// </summary>
        public ICompany GetByOrganizationOrNetworkId([NotNull] Guid organizationOrNetworkId) =>
            new CompanyLink(this.GetIdByOrganizationOrNetworkId(organizationOrNetworkId));

        public async Task<short> GetIdByOrganizationOrNetworkIdAsync([NotNull] Guid organizationOrNetworkId) => 
            (await DALs.Network.TryGetByIdAsync(organizationOrNetworkId))?.CompanyId ?? 
            (await DALs.Organization.TryGetByIdAsync(organizationOrNetworkId) ??
            throw new CommonKeyNotFoundException($"No organization/network with Id {organizationOrNetworkId} found")).CompanyId;
        
        public async Task<ICompany> GetByOrganizationOrNetworkIdAsync(Guid organizationOrNetworkId) =>
            new CompanyLink(await this.GetIdByOrganizationOrNetworkIdAsync(organizationOrNetworkId));

        public string TryGetCompanyName(short companyId) =>
            DALs.Network.TryGetByCompanyId(companyId)?.Name ??
            DALs.Organization.GetAllByCompanyId(companyId).SingleOrDefault()?.Name;

        /// <summary>
        /// Checks only the network store, so an organization-backed company gives false.
        /// </summary>
        public bool IsNetwork(short companyId) => DALs.Network.TryGetByCompanyId(companyId) != null;

        public async Task<string> TryGetCompanyNameAsync(short companyId) =>
            (await DALs.Network.TryGetByCompanyIdAsync(companyId))?.Name ??
            (await DALs.Organization.GetAllByCompanyIdAsync(companyId)).SingleOrDefault()?.Name;

        public async Task<bool> IsNetworkAsync(short companyId) =>
            (await DALs.Network.TryGetByCompanyIdAsync(companyId)) != null;

        /// <summary>
        /// Returns the raw enum value, whereas UsesGuestCategoryMasks folds it into a yes/no
        /// answer.
        /// </summary>
        public GuestCategoryMasksUsage GetGuestCategoryMasksUsage(short companyId) => 
            DALs.PatternOrganizationLink.GetPatternOrganizationOrDefaultByCompanyId(companyId).GuestCategoryMasksUsage;

        /// <summary>
        /// Gives true for Enabled and ConvertingToLinks, so masks still count as in use while they
        /// are being converted; every other usage value gives false.
        /// </summary>
        public bool UsesGuestCategoryMasks(short companyId)
        {
            var usage = 
                DALs.PatternOrganizationLink
                    .GetPatternOrganizationOrDefaultByCompanyId(companyId)
                    .GuestCategoryMasksUsage;
            return (usage == GuestCategoryMasksUsage.Enabled || usage == GuestCategoryMasksUsage.ConvertingToLinks);
        }

        public async Task<bool> UsesGuestCategoryMasksAsync(short companyId)
        {
            var usage = 
                (await DALs.PatternOrganizationLink.GetPatternOrganizationOrDefaultByCompanyIdAsync(companyId)).GuestCategoryMasksUsage;
            return (usage == GuestCategoryMasksUsage.Enabled || usage == GuestCategoryMasksUsage.ConvertingToLinks);
        }

        /// <summary>
        /// Each null-conditional step stops at a missing AdvancedSettings or RecalculateCounters,
        /// and the ?? turns that null into false.
        /// </summary>
        public bool UsesStagedCounterRecalculate(short companyId) => 
            DALs.PatternOrganizationLink
                .GetPatternOrganizationOrDefaultByCompanyId(companyId)
                .AdvancedSettings?
                .RecalculateCounters?
                .UseStagedRecalculate ?? false;
    }
}
