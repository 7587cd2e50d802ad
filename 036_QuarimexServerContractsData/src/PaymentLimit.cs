namespace Quarimex.Server.Contracts.Data
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Limitation for payment operations.
    /// There are limitation for one payment transaction only. Client erform split to receive resultant sum.
    /// </summary>
    [DataContract(Name = "paymentLimit")]
    public sealed class PaymentLimit
    {
        /// <summary>
        /// Minimal sum of payment transaction.
        /// </summary>
        [DataMember(Name = "minSum")]
        public decimal MinSum { get; set; }

        /// <summary>
        ///  Maximal sum of payment transaction.
        /// </summary>
        [DataMember(Name = "maxSum")]
        public decimal MaxSum { get; set; }

        /// <summary>
        /// Text form for logs, for example "MinSum:10 MaxSum:500".
        /// </summary>
        public override string ToString()
        {
            return string.Format("MinSum:{0} MaxSum:{1}", this.MinSum, this.MaxSum);
        }
    }
}
