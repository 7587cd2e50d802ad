/*
 * Holds a minimum and a maximum sum for a payment, with a readable text form.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "paymentLimit")]
    public sealed class PaymentLimit
    {
        [DataMember(Name = "minSum")]
        public decimal MinSum { get; set; }

        [DataMember(Name = "maxSum")]
        public decimal MaxSum { get; set; }


        public override string ToString()
        {
            // string.Format here uses the current culture, so 1.5 may print as 1,5.
            return string.Format("MinSum:{0} MaxSum:{1}", MinSum, MaxSum);
        }
    }
}
