using System;
using RabbitMQ.Client;
using RabbitMQ.Client.Exceptions;

namespace RabbitMqClient
{
    /// <summary>
    /// A RabbitMQ failure seen outside the client: the broker could not be reached or refused
    /// the connection, a channel operation or a declaration.
    /// </summary>
    public class RabbitMqConnectionException : Exception
    {
        public RabbitMqConnectionException(string message, Exception innerException, bool isTransportFailure)
            : base(message, innerException)
        {
            IsTransportFailure = isTransportFailure;
        }

        /// The broker was not reached at all (network, endpoint).
        public bool IsTransportFailure { get; }

        /// The broker refused the credentials or the permissions of the user (ACCESS_REFUSED).
        public bool IsAuthenticationFailure { get; private set; }

        public static bool IsAccessRefused(ShutdownEventArgs reason) => reason?.ReplyCode == Constants.AccessRefused;

        public static bool IsNotFound(ShutdownEventArgs reason) => reason?.ReplyCode == Constants.NotFound;

        public static bool IsPreconditionFailed(ShutdownEventArgs reason) => reason?.ReplyCode == Constants.PreconditionFailed;

        /// <summary>
        /// The broker's objects are not as the client expects: an exchange or queue is missing
        /// (NOT_FOUND) or stands with other properties (PRECONDITION_FAILED). Inner exceptions are
        /// looked through.
        /// </summary>
        public static bool IsTopologyMismatch(Exception exception)
        {
            for (var current = exception; current != null; current = current.InnerException)
            {
                if (current is RabbitMqQueueNotFoundException || current is RabbitMqPreconditionFailedException)
                {
                    return true;
                }

                if (current is OperationInterruptedException interrupted
                    && (IsNotFound(interrupted.ShutdownReason) || IsPreconditionFailed(interrupted.ShutdownReason)))
                {
                    return true;
                }
            }

            return false;
        }

        public static RabbitMqConnectionException CreatePermissionRefusal(string message, Exception innerException)
        {
            return new RabbitMqConnectionException(message, innerException, false) { IsAuthenticationFailure = true };
        }

        /// The broker closed the channel or connection with ACCESS_REFUSED.
        public static RabbitMqConnectionException ClassifyBrokerRefusal(Exception exception, ShutdownEventArgs reason)
        {
            return CreatePermissionRefusal($"RabbitMQ refused access: {reason?.ReplyText}", exception);
        }

        /// The broker refused a declaration: the object exists with other properties.
        public static RabbitMqConnectionException ClassifyPreconditionFailed(Exception exception, ShutdownEventArgs reason)
        {
            return new RabbitMqPreconditionFailedException($"RabbitMQ refused a declaration: {reason?.ReplyText}", exception);
        }
    }
}
