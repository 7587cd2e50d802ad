/*
 * Licence modules keyed by explicit numeric codes, so the values are not sequential.
 */
namespace jalneLio.Domain.BO
{
	public enum LicenseModule
	{
		DaldeZaUi = 21011218,

		SmsBalanceRefill = 21027809,

		AppleGoogleWallet = 21027909,

		/// <summary>
		/// Marked obsolete; references still compile but produce a warning.
		/// </summary>
		[System.Obsolete]
		RFMReport = 21028009,

		TransactionsReport = 21028109,

		MultipleCoupons = 21081401,

		AppDeliveryWidget = 35009307,

		AppDeliveryMan = 2300,

		AppBraratroTeam = 21017107,

		AppZakaZaka = 21025107,

		AppDeliveryClubYandex = 21025207,

		AppBraratroDelivery = 21019307
	}
}
