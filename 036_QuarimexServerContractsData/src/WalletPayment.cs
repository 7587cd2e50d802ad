namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Wallet record.
    /// </summary>
    [DataContract(Name = "walletPayment")]
    public sealed class WalletPayment
    {
        /// <summary>
        /// Private parameterless constructor for the serializer; code builds payments through the
        /// public constructor.
        /// </summary>
        private WalletPayment()
        {
        }

        /// <summary>
        /// The sum is stored without a sign check, so negative sums pass through unchanged.
        /// </summary>
        public WalletPayment(Guid walletId, decimal sum)
        {
            this.WalletId = walletId;
            this.Sum = sum;
        }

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
        /// to string.
        /// </summary>
        /// <returns>string as sum with decimal </returns>
        public override string ToString()
        {
            // Log format, for example "WalletId:... Sum:-150.00"; the sign is printed as stored.
            return string.Format(
                "WalletId:{0} Sum:{1}",
                this.WalletId,
                this.Sum);
        }
    }
}
