/*
 * Logging extensions that unwrap AggregateException. One logs each flattened inner exception as
 * its own error entry; the other joins the inner messages.
 */
using System;
using System.Linq;

using jalneLio.Common.Logging;

namespace jalneLio.Common.Exceptions
{
    public static class LogExceptionHelper
    {
        public static void LogException(this ILog log, string message, Exception exception)
        {
            if (exception is AggregateException aggregateException)
            {
                // Flatten removes nested aggregates. For example, Aggregate(Aggregate(A, B), C)
                // logs A, B and C separately under the same message, so the recursive call only
                // sees non-aggregates.
                foreach (var innerException in aggregateException.Flatten().InnerExceptions)
                    LogException(log, message, innerException);
            }
            else
            {
                log.Error(message, exception);
            }
        }

        public static string GetAllMessages(this Exception ex)
        {
            // A non-aggregate returns only its own Message, without inner exception messages.
            if (!(ex is AggregateException aggregateException))
                return ex.Message;

            // One line per flattened inner exception. The aggregate's own message is left out.
            var message = string.Join(Environment.NewLine,
                aggregateException.Flatten().InnerExceptions.Select(innerException => innerException.Message));
            return message;
        }
    }
}
