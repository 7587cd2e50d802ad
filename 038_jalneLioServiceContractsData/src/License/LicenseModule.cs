/*
 * License modules keyed by explicit numeric codes, so reordering the members never changes a
 * value; a stored or transmitted code maps back to the member that declares it.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.License {
	[DataContract]
	public enum LicenseModule {
		[EnumMember]
		DaldeZaUi              = 21011218,
		[EnumMember]
		SmsBalanceRefill       = 21027809,
		[EnumMember]
		AppleGoogleWallet      = 21027909,
		/// <summary>
		/// This member is obsolete yet still marked EnumMember, so its code still serializes and
		/// deserializes.
		/// </summary>
		[Obsolete]
		[EnumMember]
		RFMReport              = 21028009,
		[EnumMember]
		TransactionsReport     = 21028109,
		[EnumMember]
		MultipleCoupons        = 21081401,

		//IIK APP Integrations:
		[EnumMember]
		AppDeliveryWidget      = 35009307,
		[EnumMember]
		AppDeliveryMan         = 2300,
		[EnumMember]
		AppBraratroTeam            = 21017107,
		[EnumMember]
		AppZakaZaka            = 21025107,
		[EnumMember]
		AppDeliveryClubYandex  = 21025207,
		[EnumMember]
		AppBraratroDelivery        = 21019307
	}
}
