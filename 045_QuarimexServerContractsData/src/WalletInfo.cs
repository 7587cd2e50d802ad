using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Информация о кошельке
    /// </summary>
    [DataContract( Name = "walletInfo" )]
    public sealed class WalletInfo
    {
        /// <summary>
        /// Конструктор для сериализации
        /// </summary>
        private WalletInfo()
        {
        }

        /// <summary>
        /// Конструктор для создания объекта на сервере
        /// </summary>
        public WalletInfo( Guid id, PaymentLimit limit, bool canHoldMoney )
        {
            // The limit is stored by reference, so the caller and this WalletInfo share the same
            // PaymentLimit instance.
            Id = id;
            PaymentLimit = limit;
            // CanHoldMoney has a private setter, so outside of deserialization this constructor is
            // the only way to set it.
            CanHoldMoney = canHoldMoney;
        }

        /// <summary>
        /// Идентификатор кошелька
        /// </summary>
        [DataMember( Name = "id" )]
        public Guid Id { get; set; }

        /// <summary>
        /// Ограничения на оплату по кошельку
        /// </summary>
        [DataMember( Name = "paymentLimit" )]
        public PaymentLimit PaymentLimit { get; set; }

        /// <summary>
        /// Можно ли резервировать деньги по данному кошельку
        /// </summary>
        [DataMember( Name = "canHoldMoney" )]
        public bool CanHoldMoney { get; private set; }

        /// <summary>
        /// Без описания
        /// </summary>
        public override string ToString()
        {
            // CanHoldMoney is not part of this text, and a null PaymentLimit prints as nothing
            // after "PaymentLimit:".
            return string.Format( "Id:{0} PaymentLimit:{1}", Id, PaymentLimit );
        }
    }
}
