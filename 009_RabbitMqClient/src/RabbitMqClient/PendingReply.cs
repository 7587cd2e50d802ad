using System;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using daldeZa.RabbitMqClient;

namespace RabbitMqClient
{
    /// Ожидание ответа на отправленный запрос (Reply To).
    sealed class PendingReply : IReturnedRequestAwaiter
    {
        /// <summary>
        /// RunContinuationsAsynchronously keeps the thread that completes the reply from running
        /// the waiter's continuations inline.
        /// </summary>
        readonly TaskCompletionSource<ConsumerMessage> outcome = new TaskCompletionSource<ConsumerMessage>(TaskCreationOptions.RunContinuationsAsynchronously);

        public PendingReply(string correlationId)
        {
            CorrelationId = correlationId ?? throw new ArgumentNullException(nameof(correlationId));
        }

        public string CorrelationId { get; }

        /// <summary>
        /// Only the first of Complete, Fail or the cancel inside Wait takes effect; later calls
        /// return false.
        /// </summary>
        public bool Complete(ConsumerMessage message) => outcome.TrySetResult(message);

        public bool Fail(Exception exception) => outcome.TrySetException(exception);

        void IReturnedRequestAwaiter.FailWith(RabbitMqMessageReturnedException exception) => Fail(exception);

        /// Ответ или исключение отправки; null если тайм-аут вышел раньше.
        public ConsumerMessage Wait(TimeSpan timeout)
        {
            // Maps the TimeSpan to Task.Wait milliseconds: infinite stays -1, zero or negative
            // becomes 0, and anything above int.MaxValue ms is clamped to it.
            int millisecondsTimeout = timeout == Timeout.InfiniteTimeSpan
                ? Timeout.Infinite
                : timeout <= TimeSpan.Zero ? 0 : (int)Math.Min((long)int.MaxValue, (long)timeout.TotalMilliseconds);

            var task = outcome.Task;
            try
            {
                task.Wait(millisecondsTimeout);
            }
            catch (AggregateException)
            {
                // Итог всё равно попадёт в task: и Complete, и Fail сворачивают его в Task.
            }

            // После тайм-аута или завершения поздний ответ уже некому передавать.
            outcome.TrySetCanceled();

            if (task.Status == TaskStatus.RanToCompletion)
            {
                return task.Result;
            }

            // Rethrows the original inner exception with its stack trace instead of the
            // AggregateException wrapper.
            if (task.IsFaulted)
            {
                ExceptionDispatchInfo.Capture(task.Exception.InnerException!).Throw();
            }

            // Reached on timeout: the cancel above won the race, so a null result means no reply
            // arrived in time.
            return null;
        }
    }
}
