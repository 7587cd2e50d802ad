/*
 * Pairs a wallet id with its per-transaction PaymentLimit, and ToString embeds the limit's own
 * ToString output.
 */
namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Wallet information.
    /// </summary>
    [DataContract(Name = "walletInfo")]
    public sealed class WalletInfo
    {
        /// <summary>
        /// Private, so outside code has to use the two-argument constructor, although the public
        /// setters still allow later changes.
        /// </summary>
        private WalletInfo()
        {
        }

        public WalletInfo(Guid id, PaymentLimit limit)
        {
            this.Id = id;
            this.PaymentLimit = limit;
        }

        /// <summary>
        /// Wallet identifier.
        /// </summary>
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        /// <summary>
        /// Payment limitation.
        /// </summary>
        [DataMember(Name = "paymentLimit")]
        public PaymentLimit PaymentLimit { get; set; }

        public override string ToString()
        {
            // For example, limits of 10 and 500 give "Id:<guid> PaymentLimit:MinSum:10
            // MaxSum:500", and a null limit prints as an empty string.
            return string.Format("Id:{0} PaymentLimit:{1}", this.Id, this.PaymentLimit);
        }
    }
}
