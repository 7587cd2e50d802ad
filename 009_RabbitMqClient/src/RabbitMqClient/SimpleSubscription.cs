/*
 * Reads messages one at a time from a single queue. The constructor opens a channel, declares the
 * queue and attaches a Subscription, which TryReadMessage blocks on and acknowledges. Dispose
 * first drops the consumer from an auto-recovering connection's records for temporary queues, then
 * closes the subscription and channel.
 */
using System;
using System.Collections.Generic;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Framing.Impl;
using RabbitMQ.Client.MessagePatterns;
using jalneLio.Common.Logging;

namespace RabbitMqClient
{
	public class SimpleSubscription : IDisposable
	{
		private static readonly ILog log = DaldeZaLogManager.GetLogger(RabbitMqConsts.LoggerName);

		private readonly RabbitMqConnection connection;
		private readonly Subscription subscription;
		private readonly RabbitMqChannel channel;
		private readonly IDictionary<string, object> queueArgs;

		public SimpleSubscription(RabbitMqConnection connection, string queueName, IDictionary<string, object> queueArgs = null, bool queueDurable = false)
		{
			this.connection = connection;
			this.queueArgs = queueArgs;
			channel = connection.CreateChannel(false);
			// The queue is declared non-exclusive and not auto-deleted.
			channel.QueueDeclare(queueName, queueDurable, false, false, queueArgs, null);
			subscription = new Subscription(channel.Model, queueName);
			log.Debug("RabbitMQ: Inited listener for queue " + queueName);
		}

		public BasicDeliverEventArgs TryReadMessage(TimeSpan millisecondsTimeout)
		{
			log.Debug("RabbitMQ: waiting message from the queue " + subscription?.QueueName + ".");

			// Fractional milliseconds are truncated, so 1.5 s becomes 1500 ms. On timeout, message
			// stays null.
			subscription.Next((int) millisecondsTimeout.TotalMilliseconds, out var message);
			// The message is acknowledged before returning, so the broker won't redeliver it even
			// if the caller fails.
			subscription.Ack(message);

			return message;
		}

		public void Dispose()
		{
			// This runs before Close so recovery cannot re-create the consumer.
			DeleteFromRecordedConsumers();
			subscription.Close();
			channel?.Dispose();

			log.Debug("RabbitMQ: Disposed listener for queue " + subscription?.QueueName);
		}

		private void DeleteFromRecordedConsumers()
		{
			var consumerTag = subscription.ConsumerTag;

			if (string.IsNullOrEmpty(consumerTag))
			{
				return;
			}

			var isTemporaryQueue = RabbitMqUtils.IsTemporaryQueue(queueArgs);

			if (!isTemporaryQueue)
			{
				return;
			}

			// For any other connection type the cast yields null and nothing is deleted.
			var autoRecoveringConnection = connection.Connection as AutorecoveringConnection;

			autoRecoveringConnection?.DeleteRecordedConsumer(consumerTag);
		}
	}
}
