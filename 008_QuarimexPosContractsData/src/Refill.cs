/*
 * Wraps a refill sum, fixed at construction.
 */
using System.Globalization;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "refill")]
    public sealed class Refill
    {
        public Refill(decimal sum)
        {
            Sum = sum;
        }

        [DataMember(Name = "sum", IsRequired = true)]
        public decimal Sum { get; private set; }

        public override string ToString()
        {
            // Invariant culture keeps a dot separator and the decimal's scale: 1500.50m prints as
            // 1500.50.
            return Sum.ToString(CultureInfo.InvariantCulture);
        }
    }
}
