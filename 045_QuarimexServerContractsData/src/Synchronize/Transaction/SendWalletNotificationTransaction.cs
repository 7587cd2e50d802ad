/*
 * Works like SendSmsTransaction but also carries a wallet notification type. It is a separate type
 * with union key 23, not a subclass of SendSmsTransaction, so its members are repeated rather than
 * shared.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    [DataContract]
    public class SendWalletNotificationTransaction : Transaction
    {
        public SendWalletNotificationTransaction(Guid id, Guid? mainServerGuestId, Guid posGuestId, WalletNotificationType walletNotificationType,
            string smsText, DateTimeOffset smsDieTime, DateTimeOffset createdOn, Guid? terminalGroupId)
            : base(id, createdOn, terminalGroupId)
        {
            WalletNotificationType = walletNotificationType;
            SmsText = smsText;
            MainServerGuestId = mainServerGuestId;
            PosGuestId = posGuestId;
            SmsDieTime = smsDieTime;
        }

        public SendWalletNotificationTransaction()
        {
        }

        /// <summary>
        /// The wire name starts with a capital, matching the same member in MoneyWalletTransaction,
        /// while smsText and smsDieTime do not.
        /// </summary>
        [DataMember(Name = "WalletNotificationType")]
        public WalletNotificationType WalletNotificationType { get; set; }

        [DataMember(Name = "smsText")]
        public string SmsText { get; set; }

        [DataMember(Name = "smsDieTime")]
        public DateTimeOffset SmsDieTime { get; protected set; }
    }
}
