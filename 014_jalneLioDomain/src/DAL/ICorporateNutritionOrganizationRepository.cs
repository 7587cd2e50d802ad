/*
 * Declares the data-access contract for CorporateNutritionOrganization programs, including company
 * sync and a maximum-revision lookup through its base interfaces. Programs are found by
 * organization-or-network Guid or by short company id, and both searches share the same optional
 * date window. Further members migrate programs to a network, sync or deactivate their child
 * campaigns by program id, and filter by TemplateType. Each call runs in the caller's NHibernate
 * ISession.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.MarketingCampaign;
using NHibernate;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.DAL
{
    public interface ICorporateNutritionOrganizationRepository : IRepository<CorporateNutritionOrganization>,
        ICompanySyncRepository<CorporateNutritionOrganization, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        /// <summary>
        /// Выборка активных ПЛ на организацию
        /// </summary>
        /// <param name="programEndDateMinValue">Дата истечения не ранее</param>
        /// <param name="programStartDateMaxValue">Дата вступления в силу не позднее</param>
        IList<CorporateNutritionOrganization> GetByOrganizationOrNetworkId(ISession session, Guid organizationOrNetworkId,
            bool getInactive, DateTime? programEndDateMinValue = null, DateTime? programStartDateMaxValue = null);
        int MigrateToNetwork(ISession session, Organization organization, Network network, bool applyToAllOrganizations = false);

        /// <summary>
        /// serviceFrom is required and serviceTo is nullable, matching ServiceFrom and ServiceTo on
        /// ICorporateNutritionOrganization.
        /// </summary>
        void SyncActiveCnoChildCampaigns(ISession session, Guid cnoId, bool reactivateAllCampaigns,
            bool syncActiveCampaignsPeriods, DateTime serviceFrom, DateTime? serviceTo);

        void DeactivateChildCampaigns(ISession session, Guid cnoId);
        IList<CorporateNutritionOrganization> GetActiveMigratedBonusProgramByNetwork(ISession session, Network network);
        /// <summary>
        /// Returns a non-nullable enum, so an unknown id cannot be reported as null.
        /// </summary>
        ProgramType GetProgramType(ISession session, Guid id);
        bool IsExistByCompanyIdAndName(ISession session, short companyId, string name);
        IList<CorporateNutritionOrganization> GetByCompany(
            ISession session,
            short companyId,
            bool getInactive,
            DateTime? programEndDateMinValue = null,
            DateTime? programStartDateMaxValue = null);

        /// <summary>
        /// With no TemplateType arguments the params array is empty, not null.
        /// </summary>
        IList<CorporateNutritionOrganization> GetBraratroWebPrograms(ISession session, short companyId, bool getInactive, params TemplateType[] types);
        IList<TemplateType> GetActiveBraratroWebProgramTypes(ISession session, short companyId, params TemplateType[] types);
    }
}
