/*
 * InvalidOperationException with a settable log level defaulting to Warn, readable through
 * IExceptionLogLevel.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class CommonInvalidOperationException : InvalidOperationException, IExceptionLogLevel
    {
        public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;

        public CommonInvalidOperationException(string message) : base(message)
        {
        }
    }
}
