/*
 * TimeoutException with a settable log level defaulting to Warn. The second constructor keeps the
 * causing exception as InnerException.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class CommonTimeoutException : TimeoutException, IExceptionLogLevel
    {
        public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;

        public CommonTimeoutException(string message) : base(message)
        {
        }

        public CommonTimeoutException(string message, Exception exception) : base(message, exception)
        {
        }
    }
}
