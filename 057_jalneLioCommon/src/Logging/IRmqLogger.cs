using System;

namespace jalneLio.Common.Logging
{
    /// <summary>
    /// Представляет экспортируемый интерфейс логирования действий, связанных с rabbitMq.
    /// </summary>
    public interface IRmqLogger
    {
        /// <summary>
        /// Регистрирует факт публикации сообщения в очереди.
        /// </summary>
        void OnMessagePublished();

        /// <summary>
        /// CorrelationId
        /// </summary>
        Guid CorrelationId { get; }

        /// <summary>
        /// CorrelationId в виде строки в формате "N"
        /// </summary>
        string CorrelationIdString { get; }

        /// <summary>
        /// x-Unique-Id
        /// </summary>
        string XUniqueId { get; }

        /// <summary>
        /// Название очереди сообщения.
        /// </summary>
        string QueueName { get; set; }

        /// <summary>
        /// Размер сообщения, отправленного на кухню, в байтах.
        /// </summary>
        int RabbitMQPublishSizeInBytes { get; set; }

        /// <summary>
        /// Размер сообщения, пришедшего в SDK, в байтах.
        /// </summary>
        int RabbitMQConsumedSizeInBytes { get; set; }
    }
}
