/*
 * Confirmed record of a wallet notification to a guest, holding the notification type, SMS text
 * and expiry, all set once by the constructor.
 * SendWalletNotificationTransactionUnconfirmed.GetConfirmed builds it and passes those fields
 * along with the time and terminal group.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO.Transaction
{
    public class SendWalletNotificationTransaction : Transaction
	{
		protected SendWalletNotificationTransaction()
		{
		}

        public SendWalletNotificationTransaction(Guest guest, WalletNotificationType walletNotificationType, string smsText, DateTimeOffset smsDieTime, 
			DateTimeOffset createdOn, Guid? terminalGroupId)
			: base(createdOn, terminalGroupId)
		{
			Guest = guest;
            WalletNotificationType = walletNotificationType;
			SmsText = smsText;
			SmsDieTime = smsDieTime;
		}

        public virtual WalletNotificationType WalletNotificationType { get; protected set; }
        public virtual string SmsText { get; protected set; }
		public virtual DateTimeOffset SmsDieTime { get; protected set; }
	}
}
