using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Запрос к серверу на возврат по ордеру
    /// </summary>
    [DataContract( Name = "refundRequest" )]
    public sealed class RefundRequest
    {
        /// <summary>
        /// ID ордера, в котором выполняется возврат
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
        /// Информация, необходимая для возврата по приходному чеку
        /// </summary>
        [DataMember( Name = "refundInfo" )]
        public RefundInfo RefundInfo { get; set; }
    }
}
