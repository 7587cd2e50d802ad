using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Запрос на оплату/резервирование
    /// </summary>
    [DataContract( Name = "payRequest" )]
    public sealed class PayRequest
    {
        /// <summary>
        /// Заголовок ордера. RMS может задавать для ордера внутренний ID. Он будет возвращен в PayResult.
        /// </summary>
        [DataMember( Name = "orderId" )]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Уникальный для пары {RestaurantId, orderId} идентификатор транзакции.
        /// Если запрос с таким идентификатором был успешно проведен ранее, сервис вернёт ранее возвращённый результат,
        /// не меняя баланса. Рекомендуется использовать Guid.NewGuid().
        /// </summary>
        [DataMember( Name = "transactionId" )]
        public Guid TransactionId { get; set; }

        /// <summary>
        /// Запросы на резервирование/оплату/холдирование
        /// </summary>
        [DataMember( Name = "payments" )]
        public WalletPayment[] Payments { get; set; }
    }
}
