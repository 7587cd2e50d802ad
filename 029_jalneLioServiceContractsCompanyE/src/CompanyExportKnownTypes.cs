/*
 * Collects the company export contract classes, along with types from the Data, Migration and
 * SystemMessages namespaces imported above, into one Type array. GetKnownTypes is static and
 * builds a new array on every call, so a caller can keep or change its copy without affecting
 * later results.
 */
using System;
using jalneLio.Service.Contracts.CompanyExport.Data;
using jalneLio.Service.Contracts.CompanyExport.Migration;
using jalneLio.Service.Contracts.CompanyExport.SystemMessages;
using jalneLio.Service.Contracts.Data;

namespace jalneLio.Service.Contracts.CompanyExport
{
	/// <summary>
	/// Has no fields or instance state; the static method is its only member.
	/// </summary>
	public class CompanyExportKnownTypes
	{
		public static Type[] GetKnownTypes()
		{
			// The result follows the order of this listing, and duplicates are not checked, so a
			// type added twice would simply appear twice. A new contract class, such as another
			// CompanyExportDataContract subclass, is absent from the result until it is added
			// here, as ComboCategory and CompanyExportDeletedEntity are.
			return new[]
			{
				typeof(CardMask),
				typeof(CorporateNutritionOrganization),
				typeof(CorporateNutritionOrganizationApplyToOrganization),
				typeof(CounteragentLegalEntity),
				typeof(GuestChangedSubscription),
				typeof(JalneLioLoginEntry),
				typeof(JalneLioPrivateLoginInfo),
				typeof(MagnetCard),
				typeof(MergedOrganizationGuestRedirection),
				typeof(Network),
				typeof(OrganizationExtended),
				typeof(OrganizationProperties),
				typeof(PatternOrganizationLink),
				typeof(PeriodicMarketingCampaignActionExecutionInfo),
				typeof(SpecificLoginInfo),
				typeof(UserWallet),
				typeof(Wallet),
				typeof(ChangeCounterValueTransaction),
				typeof(ImageInfo),
				typeof(MidaRexMobileGroup),
				typeof(MidaRexMobileMarketingAction),
				typeof(MidaRexMobileSettings),
				typeof(MarketingCampaign),
				typeof(MarketingCampaignAction),
				typeof(MarketingCampaignActionCondition),
				typeof(MarketingCampaignActionConditionBinding),
				typeof(JalneLioOrder),
				typeof(RestaurateurLogin),
				typeof(ChangeGuestCategoryTransaction),
				typeof(GuestCategoryProgramLink),
				typeof(GooglePayPass),
				typeof(GooglePayProgram),
				typeof(GooglePayProgramVersion),
				typeof(GuestCategory),
				typeof(BirthdaysRemindSettings),
				typeof(BizUserPermissions),
				typeof(ComboCategory),
				typeof(GuestCategoryToSpecificLoginInfoBinding),
				typeof(GuestCategoryToMessagesSubscriptionBinding),
				typeof(DaldeZaLoginEntry),
				typeof(LegalEntity),
				typeof(GuestSubscription),
				typeof(MessagesSubscription),
				typeof(CouponSeries),
				typeof(CouponV2),
				typeof(CustomCounterSettings),
				typeof(LoyaltyCounter),
				typeof(CompanyExportDeletedEntity),
				typeof(Certificate),
				typeof(CertificateSeries),
				typeof(ArchiveCountersCalculation),
				typeof(ArchiveGuestCounterNum),
				typeof(StatisticsGathering),
				typeof(TransactionStatistics),
				typeof(AppMarketProduct),
				typeof(CrmOrganization),
				typeof(CrmServiceContractItem),
				typeof(AppleWalletDevice),
				typeof(AppleWalletImage),
				typeof(AppleWalletPass),
				typeof(AppleWalletPassExtra),
				typeof(AppleWalletProgram),
				typeof(BraratroWalletFormSettings),
				typeof(ApiClientLoginEntry),
				typeof(ApiClientToOrganizationLink),
				typeof(AnonymousTransaction),
				typeof(Transaction),
				typeof(NotificationTransaction),
				typeof(CertificateTransaction),
			};
		}
	}
}
