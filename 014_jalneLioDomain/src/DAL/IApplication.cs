/*
 * Marketplace application record: its type; store, site, manual and settings links; a CRM key, a
 * CRM activity flag and the last CRM update time; a deletion flag; and texts for the settings
 * button and for when subscribing isn't possible.
 */
using System;
using jalneLio.Domain.BO.ApplicationMarket;

namespace jalneLio.Domain.DAL
{
	public interface IApplication
	{
		Guid Id { get; }

		ApplicationType ApplicationType { get; }

		string AppStoreUrl { get; }

		bool CanHaveManyApiClients { get; }

		string ConnectionManualUrl { get; }

		string CrmAppKey { get; }

		string Description { get; }

		string DevelopersEmail { get; }

		string GooglePlayUrl { get; }

		bool IsActiveInCrm { get; }

		bool IsDeleted { get; }

		DateTime? LastUpdateDateForCrmData { get; }

		string LogoUrl { get; }

		string Name { get; }

		string SettingsButtonName { get; }

		string SettingsUrl { get; }

		string SubscriptionNotPossibleMessage { get; }

		string UserManualUrl { get; }

		string WebSiteUrl { get; }
	}
}
