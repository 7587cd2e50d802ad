/*
 * Reasons for sending an SMS, stored as byte values; many members are obsolete but keep their
 * numbers, so stored values still map back to a member.
 */
using System;

namespace jalneLio.Service.Contracts.Data.SMS {
	/// <summary>
	/// The byte backing means every reason value fits in a single byte.
	/// </summary>
	public enum SendReason : byte {
		None = 0,
		Delivery = 1,
		CardRegistrar = 2,
		SystemMonitoring = 3,
		[Obsolete] PhoneBindingCode = 4,
		[Obsolete] MarketingAttractingInvitation = 5,
		[Obsolete] DiscountExpired = 6,
		[Obsolete] RankChange = 7,
		[Obsolete("Не информативно. Вместо него использовать BonusAddedByOrder, BonusLoyaltyProgramRefill, BonusAddedByCoupon")]
		BonusChanged = 8,
		[Obsolete("Не информативно. Вместо него использовать BonusManualRefill и BonusManualWriteoff")]
		BonusManualChange = 9,
		[Obsolete] BonusExpired = 10,
		[Obsolete] BonusPay = 11,
		[Obsolete] BonusPromotion = 12,
		BraratroGuestSubscriptionNotify = 13,
		[Obsolete] OrderActivation = 14,
		BizUserRegistrationChange = 15,
		CustomLoyaltyProgramInfo = 16,
		[Obsolete] MarketingSubscription = 17,
		WalletBalanceRefill = 18,
		WalletBalanceWriteOff = 19,
		[Obsolete] BonusManualRefill = 20,
		[Obsolete] BonusManualWriteoff = 21,
		[Obsolete]BonusAddedByCoupon = 22,
		[Obsolete]BonusLoyaltyProgramRefill = 23,
		[Obsolete]BonusAddedByOrder = 24,
		/// <summary>
		/// No member holds 25; the numbering jumps from BonusAddedByOrder at 24 to ApiRequest at
		/// 26.
		/// </summary>
		ApiRequest = 26,
		[Obsolete("Better to use CustomLoyaltyProgramInfo")]
		MarketingCampaignAction = 27,
		CertificateBalanceRefill = 28,
		CertificateBalanceWriteOff = 29,
		WalletBalanceChange = 30,
		/// <summary>
		/// The highest value is 31, and because the enum is byte-backed, new reasons can go no
		/// higher than 255.
		/// </summary>
		RegisterGuestInLoyaltyProgram = 31,
	}
}
