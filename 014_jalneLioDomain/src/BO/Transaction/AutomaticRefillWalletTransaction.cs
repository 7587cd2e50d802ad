/*
 * A wallet transaction for an automatic refill, optionally tied to a marketing campaign and
 * carrying notification settings. The wallet, sum, prior balance, creation time and terminal group
 * go to the base constructor. This class then stores the campaign id and the notification, push
 * and webhook options.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Transaction
{
	public class AutomaticRefillWalletTransaction : MoneyWalletTransaction
	{
		[UsedImplicitly]
		protected AutomaticRefillWalletTransaction()
		{ }

		public AutomaticRefillWalletTransaction(UserWallet userWallet, Guid? marketingCampaignId, decimal sum, decimal balanceBefore, WalletNotificationType walletNotificationType = WalletNotificationType.None, string walletNotificationText = null, bool sendCustomPush = false, Guid? pushEndpointId = null, string webHookText = null, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null) : base(userWallet, sum, balanceBefore, createdOn, terminalGroupId)
		{
			MarketingCampaignId = marketingCampaignId;
			WalletNotificationType = walletNotificationType;
			WalletNotificationText = walletNotificationText;
			SendCustomPush = sendCustomPush;
			PushEndpointId = pushEndpointId;
			// The webHookText argument is stored in PushText.
			PushText = webHookText;
		}

		public override TransactionType TransactionType => TransactionType.AutomaticWalletRefill;
	}
}
