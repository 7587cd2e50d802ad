using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Платеж по кошельку
    /// </summary>
    [DataContract( Name = "walletPayment" )]
    public sealed class WalletPayment
    {
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private WalletPayment()
        {
        }

        /// <summary>
        /// Конструктор для создания объекта на сервере
        /// </summary>
        public WalletPayment( Guid walletId, decimal sum )
        {
            // The sum is stored as given, with no check of its sign or of any PaymentLimit.
            WalletId = walletId;
            Sum = sum;
        }

        /// <summary>
        /// Id кошелька
        /// </summary>
        [DataMember( Name = "walletId" )]
        public Guid WalletId { get; set; }

        /// <summary>
        /// Без описания
        /// </summary>
        [DataMember( Name = "sum" )]
        public decimal Sum { get; set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public override string ToString()
        {
            // Like the other wallet ToString methods, this uses the current culture to format Sum.
            return string.Format( "WalletId:{0} Sum:{1}", WalletId, Sum );
        }
    }
}
