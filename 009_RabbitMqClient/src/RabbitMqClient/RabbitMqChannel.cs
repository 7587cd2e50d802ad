/*
 * Wraps one RabbitMQ channel so that every declare, delete, bind, consume, cancel, ack, qos and
 * publish call runs through Execute. Execute marks the wrapper broken on any failure and turns the
 * client's pipelining error into a dedicated exception. When operations logging is on, these calls
 * first append an entry to a bounded history, and that history is written to the log when
 * pipelining is refused. Publishes are sent as mandatory and timed. Messages the broker returns
 * are logged, and a request waiting for a reply under the same correlation id is failed. Dispose
 * runs once: it updates lifecycle metrics, aborts an open channel and detaches the return handler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using daldeZa.RabbitMqClient;
using jalneLio.Common.Logging;
using JetBrains.Annotations;
using RabbitMQ.Client;
using RabbitMQ.Client.Events;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    public class RabbitMqChannel : IDisposable
    {
        /// <summary>
        /// Used only by AssertQueueExists to open a separate short-lived channel. Under AMQP, a
        /// failed passive declare closes the channel it ran on, so the wrapped channel stays
        /// usable.
        /// </summary>
        readonly IConnection connection;
        readonly IModel channel;
        readonly ILog Log;
        /// <summary>
        /// Null unless operations logging was requested. Every history call uses ?. and is skipped
        /// in that case.
        /// </summary>
        readonly RabbitMqChannelOperationsHistory operationsHistory;
        /// <summary>
        /// 0 until Dispose first runs, then 1.
        /// </summary>
        int disposed;
        /// <summary>
        /// Set once by EnsureSingleThreadAccess to the managed id of the first caller. 0 means the
        /// channel is not yet claimed.
        /// </summary>
        int _owningThreadId;

        /// <summary>
        /// Counts the channel as opened in lifecycle metrics and subscribes to broker returns.
        /// Dispose reverses both, so the metric balances only if each wrapper is disposed.
        /// </summary>
        public RabbitMqChannel(IConnection connection, IModel channel, bool operationsLoggingEnabled = false, [CanBeNull] ILog logger = null)
        {
            this.connection = connection;
            this.channel = channel;
            Log = logger ?? StaticLog;
            if (operationsLoggingEnabled)
            {
                operationsHistory = new RabbitMqChannelOperationsHistory();
            }

            RabbitMqLifecycleMetrics.ChannelOpened();

            // Сообщения, опубликованные с mandatory и не доставленные ни в одну очередь, брокер возвращает обратно.
            channel.BasicReturn += OnBasicReturn;
        }

        /// Канал закрыт.
        public bool IsClosed => channel.IsClosed;

        /// Был ли сбой в процессе выполнения операции канала.
        public bool IsBroken { get; set; }

        /// <summary>
        /// Exposes the raw channel. Calls made on it directly bypass Execute, so they neither mark
        /// the wrapper broken nor add history entries.
        /// </summary>
        public IModel Model => channel;

        public void Dispose()
        {
            // Exchange returns the previous value, so only the first caller sees 0 and goes on to
            // tear down. Concurrent or repeated calls return at once.
            if (Interlocked.Exchange(ref disposed, 1) != 0)
            {
                return;
            }

            RabbitMqLifecycleMetrics.ChannelClosed();

            // Abort shuts the channel down without raising close errors. It runs only while the
            // channel is still open.
            if (channel.IsOpen)
            {
                channel.Abort();
            }

            channel.BasicReturn -= OnBasicReturn;
            channel.Dispose();
        }

        /// Создание очереди.
        public void QueueDeclare(
            string queue,
            bool durable,
            bool exclusive,
            bool autoDelete,
            IDictionary<string, object> arguments)
        {
            // The named binding argument selects the RmqExchangeBinding overload, because a bare
            // null would be ambiguous with the string overload. A null binding means a plain
            // declare with no exchange or bind step.
            QueueDeclare(queue, durable, exclusive, autoDelete, arguments, binding: null);
        }

        /// Создание очереди с привязкой её к exchange, созданному в том же вызове. Exchange — fanout.
        public void QueueDeclare(
            string queue,
            bool durable,
            bool exclusive,
            bool autoDelete,
            IDictionary<string, object> arguments,
            [CanBeNull] string exchangeName)
        {
            // A non-null name becomes a fanout binding with an empty routing key, and the exchange
            // is declared with the queue's durability. For example, queue q with exchange name ex
            // declares ex as a durable fanout when q is durable, then binds q to it.
            QueueDeclare(queue, durable, exclusive, autoDelete, arguments, exchangeName == null ? null : new RmqExchangeBinding(exchangeName, "fanout", string.Empty, durable, declareExchange: true));
        }

        /// Создание очереди с привязкой к exchange заданного типа и под заданным routing key.
        public void QueueDeclare(
            string queue,
            bool durable,
            bool exclusive,
            bool autoDelete,
            IDictionary<string, object> arguments,
            [CanBeNull] RmqExchangeBinding binding)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.QueueDeclare,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue,
                AdditionalParams = binding?.ExchangeName,
            });

            // All three steps run inside one Execute, so a failure in any of them marks the
            // channel broken. The exchange is declared before QueueBind because the bind needs it
            // to exist. The nested ExchangeDeclare adds its own history entry and its own Execute
            // wrapper.
            Execute(() =>
            {
                try
                {
                    channel.QueueDeclare(queue, durable, exclusive, autoDelete, arguments);

                    if (binding != null)
                    {
                        if (binding.DeclareExchange)
                        {
                            ExchangeDeclare(binding.ExchangeName, binding.ExchangeType, binding.Durable);
                        }

                        channel.QueueBind(queue, binding.ExchangeName, binding.RoutingKey);
                    }
                }
                catch (TimeoutException ex)
                {
                    // Only a timeout whose stack trace passes through BlockingCell.GetValue is
                    // rewrapped with the queue name. Any other timeout is rethrown unchanged.
                    if (ex.StackTrace.Contains("RabbitMQ.Util.BlockingCell.GetValue"))
                    {
                        throw new RabbitMqOperationException($"Can not declare queue {queue} by timeout.", ex);
                    }
                    throw;
                }
            });
        }

        /// Создание exchange (fanout).
        public void ExchangeDeclare(string exchangeName, bool durable)
        {
            ExchangeDeclare(exchangeName, "fanout", durable);
        }

        /// Создание exchange с явным типом — для не-fanout (например headers), когда нужен routing по свойствам сообщения.
        public void ExchangeDeclare(string exchangeName, string exchangeType, bool durable)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.ExchangeDeclare,
                ChannelNumber = channel.ChannelNumber,
                QueueName = exchangeName,
            });

            Execute(() =>
            {
                channel.ExchangeDeclare(exchangeName, exchangeType, durable);
            });
        }

        /// Проверяет, что очередь существует.
        public void AssertQueueExists(string queue)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.AssertQueueExists,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue,
            });

            // A new channel is opened for each check and disposed by using when the method exits.
            using var connectionChannel = connection.CreateModel();
            try
            {
                // Passive declare raises if the queue does not exist. Errors other than an access
                // refusal propagate. This path does not go through Execute, so it never marks the
                // wrapper broken.
                connectionChannel.QueueDeclarePassive(queue);
            }
            catch (Exception exception) when (IsPermissionRefusal(exception))
            {
                // Пассивное объявление требует права configure: пользователю с правами только на чтение проверка пропускается.
                Log.Warn($"RMQ: the check that the queue '{queue}' exists was refused with ACCESS_REFUSED, so it is skipped: the user may be allowed to use the queue without being allowed to declare it. {exception.Message}");
            }
        }

        /// Удаление очереди.
        public void QueueDelete(string queue)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.QueueDelete,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue
            });

            Execute(() =>
            {
                channel.QueueDelete(queue);
            });
        }

        /// Удаление exchange.
        public void ExchangeDelete(string exchangeName)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.ExchangeDelete,
                ChannelNumber = channel.ChannelNumber,
                QueueName = exchangeName
            });

            Execute(() =>
            {
                channel.ExchangeDelete(exchangeName);
            });
        }

        /// Создание привяки.
        public void QueueBind(string queue, string exchangeName, string routingKey)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.QueueBind,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue,
                AdditionalParams = exchangeName,
            });

            Execute(() =>
            {
                channel.QueueBind(queue, exchangeName, routingKey);
            });
        }

        /// Отказ сервера в доступе (ACCESS_REFUSED).
        static bool IsPermissionRefusal(Exception exception)
        {
            // Both exception types carry a ShutdownReason, which is passed to
            // RabbitMqConnectionException.IsAccessRefused. Any other exception type counts as not
            // refused.
            if (exception is AlreadyClosedException alreadyClosed)
            {
                return RabbitMqConnectionException.IsAccessRefused(alreadyClosed.ShutdownReason);
            }

            if (exception is OperationInterruptedException interrupted)
            {
                return RabbitMqConnectionException.IsAccessRefused(interrupted.ShutdownReason);
            }

            return false;
        }

        /// Подписка потребителя.
        public string BasicConsume(IBasicConsumer consumer, string queue, bool autoAck = false, string consumerTag = "", bool noLocal = false, bool exclusive = false, IDictionary<string, object> arguments = null)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicConsume,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue
            });

            // Returns the consumer tag. With an empty consumerTag, the broker generates the tag.
            return Execute(() => channel.BasicConsume(queue, autoAck, consumerTag, noLocal, exclusive, arguments, consumer));
        }

        /// Подписка потребителя.
        public string BasicConsume(string queue, bool autoAck, IBasicConsumer consumer)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicConsume,
                ChannelNumber = channel.ChannelNumber,
                QueueName = queue
            });

            return Execute(() => channel.BasicConsume(queue, autoAck, consumer));
        }

        /// Отмена подписки потребителя (consumerTag).
        public void BasicCancel(string consumerTag)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicCancel,
                ChannelNumber = channel.ChannelNumber
            });

            Execute(() =>
            {
                channel.BasicCancel(consumerTag);
            });
        }

        /// Получение потребителя.
        public DefaultBasicConsumer GetQueueingBasicConsumer()
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.GetQueueingBasicConsumer,
                ChannelNumber = channel.ChannelNumber
            });

            // Building the consumer makes no broker call, but it still runs through Execute and is
            // recorded as an operation.
            return Execute(() => new DefaultBasicConsumer(channel));
        }

        /// Подтверждение сообщения.
        public void BasicAck(ulong deliveryTag, bool multiple)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicAck,
                ChannelNumber = channel.ChannelNumber
            });

            Execute(() =>
            {
                channel.BasicAck(deliveryTag, multiple);
            });
        }

        /// Установка предварительной выборке.
        public void BasicQos(uint prefetchSize, ushort prefetchCount, bool global)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicQos,
                ChannelNumber = channel.ChannelNumber
            });

            Execute(() =>
            {
                channel.BasicQos(prefetchSize, prefetchCount, global);
            });
        }

        /// Публикация сообщения.
        public void BasicPublish(string exchange, string routingKey, IBasicProperties basicProperties, byte[] body)
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.BasicPublish,
                ChannelNumber = channel.ChannelNumber,
                QueueName = exchange,
                AdditionalParams = routingKey
            });

            Execute(() =>
            {
                // Times only the publish call. Ticks convert to milliseconds as ticks * 1000 /
                // Frequency. For example, 7,000,000 ticks at a frequency of 10,000,000 give 700
                // ms, which is above the 500 ms threshold and logs a warning with the body size.
                long publishStarted = Stopwatch.GetTimestamp();

                // With mandatory set, the broker sends back a message that no queue received, and
                // that raises BasicReturn, handled by OnBasicReturn.
                channel.BasicPublish(exchange, routingKey, mandatory: true, basicProperties, body.AsMemory());

                long elapsedMilliseconds = (Stopwatch.GetTimestamp() - publishStarted) * 1000 / Stopwatch.Frequency;
                if (elapsedMilliseconds > SlowPublishWarningThreshold.TotalMilliseconds)
                {
                    Log.Warn($"channel.BasicPublish call took {elapsedMilliseconds}ms. Exchange='{exchange}', RoutingKey='{routingKey}', BodySize={body.Length}, Channel={channel.ChannelNumber}.");
                }
            });
        }

        /// Брокер вернул опубликованное сообщение: под таким routing key не привязана ни одна очередь, и оно потеряно.
        void OnBasicReturn(object sender, BasicReturnEventArgs args)
        {
            // Logs routing data and the body size, not the body itself. When BasicProperties is
            // missing, a null correlation id is passed on.
            Log.Error($"RabbitMQ returned a published message: nothing is bound to the exchange '{args.Exchange}' under the routing key '{args.RoutingKey}', so the message was not delivered " +
                      $"({args.ReplyCode} {args.ReplyText}). Message size: {args.Body.Length} B.");

            // Ожидающий ответа запрос с тем же CorrelationId завершается ошибкой возврата.
            RabbitMqReturnedRequests.OnReturned(
                args.BasicProperties?.CorrelationId,
                new RabbitMqMessageReturnedException(args.Exchange, args.RoutingKey, args.ReplyCode, args.ReplyText));
        }

        /// Фиксирует поток-владелец канала при первом действии с ним и проверяет, что действие зашло именно этот поток.
        bool EnsureSingleThreadAccess()
        {
            int currentThreadId = Environment.CurrentManagedThreadId;

            // Stores the current id only while the field is 0, so the first caller becomes the
            // owner. For example, thread 7 first gets true and claims the channel, thread 9 later
            // sees 7 and gets false, and thread 7 keeps getting true.
            int original = Interlocked.CompareExchange(ref _owningThreadId, currentThreadId, 0);

            // Нулевой означает, что канал ещё не использовался.
            return original == 0 || original == currentThreadId;
        }

        /// <summary>
        /// Only adds a history entry. RabbitMqChannelManager.ReleaseChannel calls it just before
        /// putting the channel back into the pool.
        /// </summary>
        public void ChannelReturned()
        {
            operationsHistory?.Add(new OperationsHistoryItem
            {
                OperationType = OperationType.ChannelReturned,
                ChannelNumber = channel.ChannelNumber
            });
        }

        /// Сведения о состоянии канала для диагностики.
        public string GetChannelInfo()
        {
            // defaultConsumer shows the channel number of the default consumer's model, or nothing
            // when there is no consumer.
            return $"Channel: {channel.ChannelNumber}, isOpen: {channel.IsOpen}, isClose: {channel.IsClosed}, continuationTimeout: {channel.ContinuationTimeout}, defaultConsumer: {channel.DefaultConsumer?.Model?.ChannelNumber}.";
        }

        /// Выполняет операцию канала RabbitMQ, обрабатывая исключения и отмечая канал как сломанный при ошибке.
        /// Операция, которая бросает исключение.
        public void Execute(Action action)
        {
            // Any exception marks the wrapper broken before it propagates.
            // RabbitMqChannelManager.ReleaseChannel then disposes the channel instead of pooling
            // it.
            try
            {
                action.Invoke();
            }
            catch (NotSupportedException ex)
            {
                IsBroken = true;
                // The client raises NotSupportedException with this message when overlapping
                // synchronous requests are made on one channel. That case is rethrown as the
                // dedicated exception after the history is logged. Other NotSupportedExceptions
                // are rethrown unchanged and without logging.
                if (ex.Message.StartsWith("Pipelining of requests forbidden"))
                {
                    // SaveToLog empties the history, so a later pipelining failure logs only the
                    // entries added after this one.
                    operationsHistory?.SaveToLog();
                    throw new RabbitMqPipeliningOfRequestsForbiddenException(innerException: ex);
                }
                throw;
            }
            catch (Exception ex) when (ex is not NotSupportedException)
            {
                // Every other exception is logged together with the channel state. The bare throw
                // keeps the original stack trace.
                IsBroken = true;
                Log.Warn(ex, $"RMQ channel operation failed. Channel: {channel.ChannelNumber}, IsOpen: {channel.IsOpen}, IsClosed: {channel.IsClosed}.");
                throw;
            }
        }

        /// Выполняет операцию канала RabbitMQ, обрабатывая исключения и отмечая канал как сломанный при ошибке.
        /// Операция, которая бросает исключение и возвращает результат.
        public T Execute<T>(Func<T> func)
        {
            // Same handling as the Action overload, but returns the operation's result on success.
            try
            {
                return func.Invoke();
            }
            catch (NotSupportedException ex)
            {
                IsBroken = true;
                if (ex.Message.StartsWith("Pipelining of requests forbidden"))
                {
                    operationsHistory?.SaveToLog();
                    throw new RabbitMqPipeliningOfRequestsForbiddenException(innerException: ex);
                }
                throw;
            }
            catch (Exception ex) when (ex is not NotSupportedException)
            {
                IsBroken = true;
                Log.Warn(ex, $"RMQ channel operation failed. Channel: {channel.ChannelNumber}, IsOpen: {channel.IsOpen}, IsClosed: {channel.IsClosed}.");
                throw;
            }
        }

        /// <summary>
        /// Fallback logger shared by all wrappers that are constructed without a logger.
        /// </summary>
        static readonly ILog StaticLog = DaldeZaLogManager.GetLogger(typeof(RabbitMqChannel), "RabbitMQ");
        /// <summary>
        /// BasicPublish logs a warning for any publish call slower than this.
        /// </summary>
        static readonly TimeSpan SlowPublishWarningThreshold = TimeSpan.FromMilliseconds(500);
    }
}
