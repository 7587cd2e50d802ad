using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Сумма, по которой рассчитывается максимальное количество бонусов для приятного бонуса или подарка.
    /// </summary>
    [DataContract( Name = "walletSumForBonus" )]
    public sealed class WalletSumForBonus
    {
        /// <summary>
        /// Сумма платежа, по которому рассчитывается сумма и максимальное количество бонусов.
        /// </summary>
        [DataMember( Name = "sum" )]
        public decimal Sum { get; set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public override string ToString()
        {
            // The decimal is formatted with the current culture, for example "Sum:250.00".
            return string.Format( "Sum:{0}", Sum );
        }
    }
}
