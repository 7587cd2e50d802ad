/*
 * Carries the settings of one payment from a guest balance: the balance, the payment limit, the
 * campaign id, the offline flag, the guest verification flag, the notification and push options
 * and the exchange rate. The constructor requires the balance and the limit, and the exchange rate
 * defaults to 1. All properties have public setters, so values changed after construction are not
 * checked again.
 */
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

using System;

namespace LoyaltyProgramEngine.WalletOperations
{
	public class PaymentFromBalanceInfo : IPaymentFromBalanceInfo, IBalanceOperationInfo
	{
		public IPaymentBalanceInfo BalanceInfo { get; set; }
		public bool NeedGuestVerification { get; set; }
		public Guid MarketingCampaignId { get; set; }
		public bool AllowMinusBalance { get; set; }
		public PaymentLimit PaymentLimit { get; set; }
		public bool IsOffline { get; set; }
		public WalletNotificationType WalletNotificationType { get; set; }
		public bool SendCustomPush { get; set; }
		public string PushText { get; set; }
		public Guid? PushEndpointId { get; set; }
		public int ExchangeRate { get; set; }

		public PaymentFromBalanceInfo(IPaymentBalanceInfo balanceInfo, bool allowMinusBalance, PaymentLimit paymentLimit, 
			Guid marketingCampaignId,
			bool isOffline, bool needGuestVerification, 
			WalletNotificationType walletNotificationType, bool sendCustomPush, string pushText, 
			Guid? pushEndpointId, int exchangeRate = 1)
		{
			// Only the balance and the limit are checked; a null push text or endpoint is allowed.
			if (balanceInfo == null)
				throw new ArgumentNullException(nameof(balanceInfo));
			if (paymentLimit == null)
				throw new ArgumentNullException(nameof(paymentLimit));

			BalanceInfo = balanceInfo;
			AllowMinusBalance = allowMinusBalance;
			PaymentLimit = paymentLimit;
			MarketingCampaignId = marketingCampaignId;
			IsOffline = isOffline;
			NeedGuestVerification = needGuestVerification;
			WalletNotificationType = walletNotificationType;
			SendCustomPush = sendCustomPush;
			PushText = pushText;
			PushEndpointId = pushEndpointId;
			ExchangeRate = exchangeRate;
		}
	}
}
