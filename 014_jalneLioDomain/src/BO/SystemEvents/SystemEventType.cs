/*
 * System event kinds grouped by area in numeric blocks of a hundred: bonus settings in the 100s,
 * organizations in the 200s, legal entities in the 300s, networks in the 400s, site logins in the
 * 500s, guests in the 600s, marketing campaigns in the 700s, guest categories in the 800s and
 * bonus factors in the 900s, with later blocks from 1100 up to 2200. Every member except Unknown
 * has an explicit value, so a new member needs an unused number inside its block.
 */
namespace jalneLio.Domain.BO.SystemEvents
{
	public enum SystemEventType
	{
		/// <summary>
		/// Has no initializer, so it takes 0 and is what an unset field holds.
		/// </summary>
		Unknown,

		/// <summary>
		/// Obsolete members stay in the enum, so code that uses them still compiles with a warning,
		/// and their numbers remain taken.
		/// </summary>
		[System.Obsolete("Настройки бонусной программы должны создаваться вместе с организацией")]
		BonusSettingsCreation = 100,

		BonusSettingsChange = 101,

		BonusSettingsCopy = 102,

		[System.Obsolete("Настройки порогов бонусной программы должны создаваться вместе с организацией")]
		OrganizationBonusThresholdSettingsCreation = 103,

		[System.Obsolete("Бонусная программа более не редактируется")]
		OrganizationBonusThresholdSettingsChange = 104,

		OrganizationDiscountThresholdSettingsCreation = 105,

		OrganizationDiscountThresholdSettingsChange = 106,

		BonusSettingsActivation = 107,

		BonusSettingsDeactivation = 108,

		BonusSettingsImageDeletion = 109,

		OrganizationCreation = 200,

		OrganizationChange = 201,

		OrganizationLogoImageDeletion = 202,

		OrganizationPromoImageDeletion = 203,

		OrganizationImagesUpdate = 204,

		LegalEntityCreation = 300,

		LegalEntityChange = 301,

		[System.Obsolete("Изменение баланса - описывается транзакцией LegalEntitySmsBalanceTransaction.")]
		LegalEntityBalanceChange = 302,

		LegalEntityWalletSettingsChange = 303,

		/// <summary>
		/// Guest balance events sit in the 300 block next to the legal entity events rather than in
		/// the 600 guest block.
		/// </summary>
		GuestBalanceChange = 304,

		GuestBalanceChangeMany = 305,

		/// <summary>
		/// The 400 block holds network binding, unbinding, change and creation, plus company
		/// deletion and exclusion from a network.
		/// </summary>
		OrganizationNetworkBinding = 400,

		OrganizationNetworkUnbinding = 401,

		NetworkChange = 402,

		NetworkCreation = 403,

		CompanyDeletion = 404,

		ExcludeFromNetwork = 405,

		SiteLoginEntryCreation = 500,

		SiteLoginEntryPasswordChange = 501,

		SiteLoginEntryPermissionsChange = 502,

		SiteLoginEntryCultureChange = 503,

		SiteLoginEntryTimeZoneChange = 504,

		SiteLoginEntryDeletion = 505,

		SiteLoginEntryRecovery = 506,

		SiteLoginEntryLogin = 507,
		SiteLoginEntryFailedLogin = 508,
		SiteLoginEntryLogoff = 509,

		SiteLoginEntryPermissionsAdd = 510,

		SiteLoginEntryPermissionsRemove = 511,

		LoyaltyLoginInfoPhoneChange = 600,

		GuestCreation = 601,

		GuestChange = 602,

		GuestDeletion = 603,

		GuestRecovery = 604,

		GuestBatchDeleteUserWallet = 605,

		GuestChangeMany = 606,

		GuestImportBalance = 607,

		GuestBatchAddUserWallet = 608,

		GuestDeletionMany = 609,

		GuestRecoveryMany = 610,

		GuestMagnetCardRecoveryMany = 611,

		GuestMagnetCardDeletionMany = 612,

		GuestDeletionScheduled = 613,

		GuestPhysicalDeletion = 614,

		GuestPersonalDataConsentChanged = 615,

		/// <summary>
		/// EventData содержит GuestMagnetCardInfo
		/// </summary>
		GuestMagnetCardRecovery = 616,

		/// <summary>
		/// EventData содержит DeletedGuestMagnetCardInfo
		/// </summary>
		GuestMagnetCardDeletion = 617,

		GuestCreationMany = 618,

		GuestMagnetCardAdd = 619,

		/// <summary>
		/// GuestImport uses 699, the top of the guest block, leaving 620 to 698 free.
		/// </summary>
		GuestImport = 699,

		MarketingCampaignCreation = 700,

		MarketingCampaignChange = 701,

		/// <summary>
		/// Marketing campaign values jump from 701 to 707 and then 710; the numbers between them
		/// are unassigned.
		/// </summary>
		MarketingCampaignActivation = 707,

		MarketingCampaignDeactivation = 708,

		MarketingCampaignImageDeletion = 710,

		GuestCategoryCreation = 800,

		GuestCategoryChange = 801,

		GuestCategoryDeletion = 802,

		GuestCategoryRestoration = 803,

		GuestCategoryDeletionScheduled = 804,

		MassGuestCategoriesChange = 805,

		BonusFactorCreation = 900,

		BonusFactorChange = 901,

		BonusFactorDeletion = 902,

		BonusFactorScheduleCreation = 903,

		BonusFactorScheduleChange = 904,

		BonusFactorScheduleDeletion = 905,

		/// <summary>
		/// There is no 1000 block; numbering resumes at 1100 with message subscriptions.
		/// </summary>
		MessagesSubscriptionCreation = 1100,

		MessagesSubscriptionChange = 1101,

		MessagesSubscriptionActivation = 1102,

		MessagesSubscriptionDeactivation = 1103,

		CorporateNutritionAddNewGrant = 1200,

		ApiClientLoginEntryCreation = 1300,

		ApiClientLoginEntryChange = 1301,

		ApiClientLoginEntryDeletion = 1302,

		ApiClientLoginEntryToOrganizationLinkCreation = 1303,

		ApiClientLoginEntryToOrganizationLinkChange = 1304,

		ApiClientLoginEntryToOrganizationLinkDeletion = 1305,

		/// <summary>
		/// The guest subscription block starts at 1401, leaving 1400 unused.
		/// </summary>
		GuestSubscriptionsInclusionByUser = 1401,

		GuestSubscriptionsInclusionByJob = 1402,

		GuestSubscriptionsExclusionByUser = 1403,

		CouponSeriesIssue = 1501,

		CouponDeleteMany = 1502,

		CouponDelete = 1503,

		CouponRestore = 1504,

		CouponsImport = 1505,

		CorporateNutritionCreation = 1601,

		CorporateNutritionUpdate = 1602,

		/// <summary>
		/// Certificate events run from 1701 to 1714, with DaldeZaLoginEntryRolesChanged placed at
		/// 1706 among them.
		/// </summary>
		CertificateIssue = 1701,
		CertificateDeleteMany = 1702,
		CertificateActivateMany = 1703,
		CertificateBlockMany = 1704,
		CertificateUpdateStatusMany = 1705,
		DaldeZaLoginEntryRolesChanged = 1706,

		// дальше сертификаты V3
		CertificateSeriesCreation = 1707,
		CertificateSeriesUpdate = 1708,
		CertificateUpdate = 1709,
		CertificateDelete = 1710,
		CertificateActivate = 1711,
		CertificateBlock = 1712,
		CertificateUpdateMany = 1713,
		CertificatesImport = 1714,

		AppMarketChange = 1800,

		/// <summary>
		/// The 1900 block mixes scheduled tasks, magnet card edits and creations and changes from
		/// BraratroWeb.
		/// </summary>
		ScheduledTaskCreate = 1900,

		ScheduledTaskStatusChange = 1901,

		ScheduledTaskMassStatusChange = 1902,

		GuestMagnetCardEdit = 1903,

		CorporateNutritionCreationFromBraratroWeb = 1904,

		MarketingCampaignCreationFromBraratroWeb = 1905,

		MarketingCampaignChangeFromBraratroWeb = 1906,

		/// <summary>
		/// Value 1607 falls numerically among the 1600 corporate nutrition events rather than the
		/// 1900 values around it, because explicit values ignore source order.
		/// </summary>
		CorporateNutritionUpdateFromBraratroWeb = 1607,

		GuestChangedSubscriptionCreate = 2000,

		GuestChangedSubscriptionUpdate = 2001,

		GuestChangedSubscriptionDelete = 2002,

		GuestChangedSubscriptionRestore = 2003,

		CustomCounterSettingsCreate = 2100,

		CustomCounterSettingsUpdate = 2101,

		BraratroWalletFormSettingsCreate = 2200,

		BraratroWalletFormSettingsUpdate = 2201,

		/// <summary>
		/// A trailing comma after the last member is legal C#, so a new member can follow it
		/// directly.
		/// </summary>
		BraratroWalletFormSettingsDelete = 2202,
	}
}
