/*
 * Holds a single decimal sum, serialized under the name sum, and prints it as Sum:value.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System.Runtime.Serialization;

    [DataContract(Name = "walletSumForBonus")]
    public sealed class WalletSumForBonus
    {
        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }

        public override string ToString()
        {
            return $"Sum:{Sum}";
        }
    }
}
