namespace Quarimex.Server.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Sum and other wallets info.
    /// </summary>
    [DataContract(Name = "walletSumForBonus")]
    public sealed class WalletSumForBonus
    {
        /// <summary>
        /// Payment sum. Includes nutritional bonuses and discounts.
        /// </summary>
        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }

        /// <summary>
        /// Returns to string.
        /// </summary>
        /// <returns>string with value "Sum"</returns>
        public override string ToString()
        {
            // Log format, for example "Sum:250.00".
            return string.Format(
                "Sum:{0}",
                this.Sum);
        }
    }
}
