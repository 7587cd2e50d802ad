/*
 * Byte-coded reasons for sending an SMS, running from None at 0x00 up to 0x1F. Many members carry
 * Obsolete, which without an error flag only makes the compiler warn where they are used. Their
 * numeric values stay declared, and newer members take fresh codes rather than reusing them.
 */
using System;

namespace jalneLio.Service.Contracts.Data.SMS
{
	public enum SendReason : byte
	{
		/// <summary>
		/// ничего
		/// </summary>
		None = 0x00,
		Delivery = 0x01,
		CardRegistrar = 0x02,
		SystemMonitoring = 0x03,
		
		/// <summary>
		/// The obsolete members stay in the enum so that each of these byte values still maps to a
		/// name when it is read back.
		/// </summary>
		[Obsolete]
		PhoneBindingCode = 0x04,
		[Obsolete]
		MarketingAttractingInvitation = 0x05,
		[Obsolete]
		DiscountExpired = 0x06,
		[Obsolete]
		RankChange = 0x07,
		[Obsolete("Не информативно. Вместо него использовать BonusAddedByOrder, BonusLoyaltyProgramRefill, BonusAddedByCoupon")]
		BonusChanged = 0x08,
		[Obsolete("Не информативно. Вместо него использовать BonusManualRefill и BonusManualWriteoff")]
		BonusManualChange = 0x09,
		[Obsolete]
		BonusExpired = 0x0A,
		[Obsolete]
		BonusPay = 0x0B,
		[Obsolete]
		BonusPromotion = 0x0C,
		BraratroGuestSubscriptionNotify = 0x0D,
		[Obsolete]
		OrderActivation = 0x0E,
		BizUserRegistrationChange = 0x0F,
		CustomLoyaltyProgramInfo = 0x10,
		[Obsolete]
		MarketingSubscription = 0x11,
		WalletBalanceRefill = 0x12,
		WalletBalanceWriteOff = 0x13,
		[Obsolete]
		BonusManualRefill = 0x14,
		[Obsolete]
		BonusManualWriteoff = 0x15,
		[Obsolete]
		BonusAddedByCoupon = 0x16,
		[Obsolete]
		BonusLoyaltyProgramRefill = 0x17,
		[Obsolete]
		BonusAddedByOrder = 0x18,
		/// <summary>
		/// 0x19 is skipped, so ApiRequest directly follows BonusAddedByOrder at 0x18.
		/// </summary>
		ApiRequest = 0x1A,
		[Obsolete("Better to use CustomLoyaltyProgramInfo")]
		MarketingCampaignAction = 0x1B,
		CertificateBalanceRefill = 0x1C,
		CertificateBalanceWriteOff = 0x1D,
		WalletBalanceChange = 0x1E,
		RegisterGuestInLoyaltyProgram = 0x1F,
	}
}
