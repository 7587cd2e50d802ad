/*
 * TimeoutException subtype with the three usual constructors, so timeout handlers catch it. It has
 * a settable log level defaulting to Warn, readable through IExceptionLogLevel.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class LockWaitTimeoutException : TimeoutException, IExceptionLogLevel
    {
        public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;

        public LockWaitTimeoutException()
        {
        }

        public LockWaitTimeoutException(string message)
            : base(message)
        {
        }

        public LockWaitTimeoutException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
