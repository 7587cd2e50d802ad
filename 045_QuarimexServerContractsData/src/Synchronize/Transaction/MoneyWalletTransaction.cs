/*
 * Base for money transactions on a wallet. It adds the wallet id, the balance before the operation
 * and the settings for notification text and push messages, plus a helper that turns Sum into a
 * whole count for product programs.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    [DataContract]
    public abstract class MoneyWalletTransaction : MoneyTransaction
    {
        protected MoneyWalletTransaction()
        {
        }

        protected MoneyWalletTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn, Guid? terminalGroupId)
            : base(id, sum, createdOn, terminalGroupId: terminalGroupId)
        {
            WalletId = walletId;
            BalanceBefore = balanceBefore;
        }

        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        [DataMember(Name = "balanceBefore")]
        public decimal? BalanceBefore { get; set; }

        [DataMember(Name = "sendCustomSms"), Obsolete("Use WalletNotificationType")]
        public bool SendCustomSms { get; set; }

        [DataMember(Name = "WalletNotificationType")]
        public WalletNotificationType? WalletNotificationType { get; set; }

        [DataMember(Name = "walletNotificationText")]
        public string WalletNotificationText { get; set; }

        [DataMember(Name = "sendCustomPush")]
        public bool SendCustomPush { get; set; }

        [DataMember(Name = "pushEndpointId")]
        public Guid? PushEndpointId { get; set; }

        /// <summary>
        /// Serialized as "webHookText" although the property is named PushText.
        /// </summary>
        [DataMember(Name = "webHookText")]
        public string PushText { get; set; }
        
        /// <summary>
        /// Returns null for any program type other than Product. For Product, Sum must be whole:
        /// 3.00 gives 3, while 2.5 leaves 0.5 from Sum % 1 and throws InvalidOperationException.
        /// </summary>
        public int? TryGetRefillCountBySum(ProgramType programType)
        {
			if (programType != ProgramType.Product)
			{
                return null;
			}
            if (Sum % 1 != 0)
            {
                throw new InvalidOperationException(string.Format("Expected int Sum to product program transaction {0}, but was value {1}", Id, Sum));
            }

            // decimal.ToInt32 throws OverflowException when Sum is outside the int range.
            return decimal.ToInt32(Sum);
        }
    }
}
