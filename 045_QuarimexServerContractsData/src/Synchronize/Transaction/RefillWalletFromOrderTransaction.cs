/*
 * A refill of a wallet from an order; unlike PayFromWalletTransaction, its constructor also takes
 * the count and accepts a nullable notification type.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public class RefillWalletFromOrderTransaction : MoneyWalletTransaction
	{
		public RefillWalletFromOrderTransaction(Guid id, Guid walletId, decimal sum, int? count, decimal? balanceBefore,
			DateTimeOffset createdOn, WalletNotificationType? walletNotificationType, string walletNotificationText, bool sendCustomPush, 
			string pushText, Guid? pushEndpointId, Guid? terminalGroupId)
			: base(id, walletId, sum, balanceBefore, createdOn, terminalGroupId)
		{
			WalletNotificationType = walletNotificationType;
			WalletNotificationText = walletNotificationText;
			SendCustomPush = sendCustomPush;
			PushText = pushText;
			PushEndpointId = pushEndpointId;
			// Count is stored as given and not derived from Sum; TryGetRefillCountBySum on the
			// base computes a count from Sum separately.
			Count = count;
		}

		public RefillWalletFromOrderTransaction()
		{
		}

		[DataMember(Name = "count")]
		public int? Count { get; set; } 
	}
}
