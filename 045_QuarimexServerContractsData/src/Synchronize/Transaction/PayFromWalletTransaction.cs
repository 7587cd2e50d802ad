/*
 * A payment from a wallet. Its constructor fills the notification and push settings inherited from
 * MoneyWalletTransaction, and it adds an external transaction id and a count that callers set
 * afterwards.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class PayFromWalletTransaction : MoneyWalletTransaction
	{
		public PayFromWalletTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn,
            WalletNotificationType walletNotificationType, string walletNotificationText, bool sendCustomWebHook,
			string webHookText, Guid? pushEndpointId, Guid? terminalGroupId)
			: base(id, walletId, sum, balanceBefore, createdOn, terminalGroupId)
		{
			WalletNotificationType = walletNotificationType;
			WalletNotificationText = walletNotificationText;
			// The parameters named for webhooks feed SendCustomPush and PushText.
			SendCustomPush = sendCustomWebHook;
			PushText = webHookText;
			PushEndpointId = pushEndpointId;
		}

		public PayFromWalletTransaction()
		{
		}

		/// <summary>
		/// Neither constructor sets this.
		/// </summary>
		[DataMember(Name = "externalTransactionId")]
		public Guid? ExternalTransactionId { get; set; }

		[DataMember(Name = "count")]
		public int? Count { get; set; }
	}
}
