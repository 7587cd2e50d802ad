using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Лимит оплаты по кошельку
    /// </summary>
    [DataContract( Name = "paymentLimit" )]
    public sealed class PaymentLimit
    {
        /// <summary>
        /// Минимальная сумма для оплаты
        /// </summary>
        [DataMember( Name = "minSum" )]
        public decimal MinSum { get; set; }

        /// <summary>
        /// Максимальная сумма для оплаты по одному кошельку
        /// </summary>
        [DataMember( Name = "maxSum" )]
        public decimal MaxSum { get; set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public override string ToString()
        {
            // Uses the current culture to format the decimals, so the decimal separator in this
            // text depends on the thread's locale, for example "MinSum:0 MaxSum:1500.5".
            return string.Format( "MinSum:{0} MaxSum:{1}", MinSum, MaxSum );
        }
    }
}
