/*
 * Declares a link between a program and an organization, made of three Guid ids, and the
 * repository that reads and writes such links. Writes go either one organization at a time through
 * AddToOrganization or as a whole Guid array through SetOrganizations, and Exist checks a single
 * program and organization pair. Reads return the bound organizations or their CRM id strings, or
 * the programs and marketing campaigns bound for one organization under a network. Every call
 * works inside the caller's NHibernate ISession.
 */
using System;
using jalneLio.Common.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.MarketingCampaign;
using NHibernate;

namespace jalneLio.Domain.DAL
{
	public interface ICorporateNutritionOrganizationApplyToOrganization
	{
		Guid Id { get; }
		Guid CorporateNutritionOrganizationId { get; }
		Guid OrganizationId { get; }
	}

	public interface ICorporateNutritionOrganizationApplyToOrganizationRepository : IRepository<CorporateNutritionOrganizationApplyToOrganization>
	{
		/// <summary> Получить организации, привязанные к программе </summary>
		System.Collections.Generic.IList<Organization> GetBindedOrganizations(ISession session, Guid corporateNutritionOrganizationId, bool includeNotActiveOrgs = true);
		/// <summary> Получить CRM-идентификаторы организаций, привязанных к программе </summary>
		System.Collections.Generic.IList<string> GetBindedOrganizationsCrmIds(ISession session, Guid corporateNutritionOrganizationId, bool includeNotActiveOrgs = true);
		void AddToOrganization(ISession session, CorporateNutritionOrganization corporateNutritionOrganization, Organization organization);
		void SetOrganizations(ISession session, CorporateNutritionOrganization corporateNutritionOrganization, Guid[] organizationsIds);
		bool Exist(ISession session, CorporateNutritionOrganization corporateNutritionOrganization, Guid organizationId);
		/// <summary>
		/// Выборка активных ПЛ на организацию
		/// </summary>
		/// <param name="programEndDateMinValue">Дата истечения не ранее</param>
		/// <param name="programStartDateMaxValue">Дата вступления в силу не позднее</param>
		System.Collections.Generic.IList<CorporateNutritionOrganization> GetAllBindedCorporateNutritionOrganizations(ISession session, INetwork network, Guid forOrganizationId, bool getInactive,
			DateTime? programEndDateMinValue = null, DateTime? programStartDateMaxValue = null);
		/// <summary>
		/// Unlike the program query above, this takes the organization as an IOrganization rather
		/// than a Guid and has no date filters.
		/// </summary>
		System.Collections.Generic.IList<MarketingCampaign> GetAllBindedMarketingCampaigns(ISession session, INetwork network, IOrganization forOrganization, bool getInactive);
	}
}
