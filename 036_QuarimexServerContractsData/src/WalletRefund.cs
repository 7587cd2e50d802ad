namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Wallet record.
    /// </summary>
    [DataContract(Name = "walletRefund")]
    public sealed class WalletRefund
    {
        /// <summary>
        /// Wallet identifier.
        /// </summary>
        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        /// <summary>
        /// Payment sum.
        /// Sum sign must be positive for refill, and defined for replenishment and withdrawal, respectively.
        /// Also the admission amount may be negative for the payment until then the action is processed in sales driver
        /// and at client side
        /// </summary>
        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }

        /// <summary>
        /// Тo string.
        /// </summary>
        /// <returns> string with values "Wallet Id" and "Sum"</returns>
        public override string ToString()
        {
            // Log format shared with WalletPayment, so refunds and payments print the same way in
            // logs.
            return string.Format(
                "WalletId:{0} Sum:{1}",
                this.WalletId,
                this.Sum);
        }
    }
}
