/*
 * One recorded channel operation, kept in the channel's operations history and printed as a single
 * log line.
 */
using System;

namespace RabbitMqClient
{
    struct OperationsHistoryItem
    {
        public DateTimeOffset Date;
        public int ThreadId;
        public int ChannelNumber;
        public OperationType OperationType;
        public string QueueName;
        public string AdditionalParams;

        public override string ToString()
        {
            // The date is printed to the second, with the day first.
            return $"{Date.ToString("dd.MM.yyyy HH:mm:ss")} [{ThreadId}] Channel: {ChannelNumber}, {OperationType.ToString()}, queue: {QueueName}, {AdditionalParams}.";
        }
    }
}
