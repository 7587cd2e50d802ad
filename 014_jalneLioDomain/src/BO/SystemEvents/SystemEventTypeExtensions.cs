/*
 * Tells whether an event type is one of a fixed set of change-event types, by checking membership
 * in a static HashSet.
 */
using System.Collections.Generic;

namespace jalneLio.Domain.BO.SystemEvents
{
	public static class SystemEventTypeExtensions
	{
		/// <summary>
		/// A constant-time lookup; any type not listed below returns false.
		/// </summary>
		public static bool IsChange(this SystemEventType type) => ChangeEntityTypes.Contains(type);

		#region Underline Properties

		/// <summary>
		/// Some types appear twice in this list. The collection initializer calls HashSet.Add,
		/// which ignores a repeated value, so repeats neither throw nor change the result.
		/// </summary>
		private static readonly HashSet<SystemEventType> ChangeEntityTypes = new HashSet<SystemEventType>
		{
			SystemEventType.BonusSettingsChange,
			SystemEventType.OrganizationDiscountThresholdSettingsChange,
			SystemEventType.OrganizationChange,
			SystemEventType.LegalEntityChange,
			SystemEventType.NetworkChange,
			SystemEventType.SiteLoginEntryPasswordChange,
			SystemEventType.SiteLoginEntryPermissionsChange,
			SystemEventType.SiteLoginEntryCultureChange,
			SystemEventType.SiteLoginEntryTimeZoneChange,
			SystemEventType.LoyaltyLoginInfoPhoneChange,
			SystemEventType.GuestChange,
			SystemEventType.GuestPersonalDataConsentChanged,
			SystemEventType.NetworkChange,
			SystemEventType.LoyaltyLoginInfoPhoneChange,
			SystemEventType.GuestChange,
			SystemEventType.GuestPersonalDataConsentChanged,
			SystemEventType.MarketingCampaignChange,
			SystemEventType.GuestCategoryChange,
			SystemEventType.BonusFactorChange,
			SystemEventType.BonusFactorScheduleChange,
			SystemEventType.MessagesSubscriptionChange,
			SystemEventType.ApiClientLoginEntryChange,
			SystemEventType.ApiClientLoginEntryToOrganizationLinkChange,
			SystemEventType.DaldeZaLoginEntryRolesChanged,
			SystemEventType.AppMarketChange,
			SystemEventType.ScheduledTaskStatusChange,
			SystemEventType.ScheduledTaskMassStatusChange,
			SystemEventType.OrganizationImagesUpdate,
			SystemEventType.CorporateNutritionUpdate,
			SystemEventType.CertificateSeriesUpdate,
			SystemEventType.CertificateUpdate,
			SystemEventType.CorporateNutritionUpdateFromBraratroWeb,
			SystemEventType.CustomCounterSettingsUpdate,
			SystemEventType.BraratroWalletFormSettingsUpdate
		};

		#endregion // Underline Properties
	}
}
