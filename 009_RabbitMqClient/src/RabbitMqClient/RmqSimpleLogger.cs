using System;
using System.Diagnostics;
using jalneLio.Common.Logging;

namespace RabbitMqClient
{
    /// <summary>
    /// Logger of one RabbitMQ exchange of messages: carries its correlation id and x-unique-id,
    /// counts the bytes published and consumed and, unless <c>skipSummary</c> is set, writes them
    /// in one line when disposed.
    /// </summary>
    public sealed class RmqSimpleLogger : IRmqLogger, IDisposable
    {
        readonly ILog log;
        readonly string methodName;
        readonly string area;
        readonly bool skipSummary;
        readonly Stopwatch stopwatch = Stopwatch.StartNew();
        bool published;

        public RmqSimpleLogger(ILog log, string methodName, string xUniqueId, Guid correlationId, string area = null, bool skipSummary = false)
        {
            this.log = log;
            this.methodName = methodName;
            this.area = area;
            this.skipSummary = skipSummary;
            XUniqueId = xUniqueId;
            CorrelationId = correlationId;
        }

        public Guid CorrelationId { get; }

        /// <summary>
        /// The id in Guid's default form, the form a listener answers with, so a reply matches
        /// its request.
        /// </summary>
        public string CorrelationIdString => CorrelationId.ToString();

        public string XUniqueId { get; }

        public string QueueName { get; set; }

        public int RabbitMQPublishSizeInBytes { get; set; }

        public int RabbitMQConsumedSizeInBytes { get; set; }

        public void OnMessagePublished()
        {
            published = true;
            log.Debug($"{methodName}: published {RabbitMQPublishSizeInBytes} B to '{QueueName}' (correlationId {CorrelationIdString}).");
        }

        public void Debug(string messageTemplate, params object[] propertyValues) => log.Debug(messageTemplate, propertyValues);

        public void Warn(string messageTemplate, params object[] propertyValues) => log.Warn(messageTemplate, propertyValues);

        public void Error(string message) => log.Error(message);

        public void Error(string message, Exception exception) => log.Error(message, exception);

        public void Error(Exception exception, string messageTemplate, params object[] propertyValues) => log.Error(exception, messageTemplate, propertyValues);

        public void Dispose()
        {
            if (skipSummary)
            {
                return;
            }

            log.Debug($"{(area == null ? string.Empty : area + " ")}{methodName}: queue '{QueueName}', correlationId {CorrelationIdString}, " +
                      $"x-unique-id {XUniqueId}, published {(published ? RabbitMQPublishSizeInBytes : 0)} B, " +
                      $"consumed {RabbitMQConsumedSizeInBytes} B, {stopwatch.ElapsedMilliseconds} ms.");
        }
    }
}
