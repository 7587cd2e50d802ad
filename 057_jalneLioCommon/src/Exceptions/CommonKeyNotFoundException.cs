/*
 * KeyNotFoundException with a settable log level defaulting to Warn, readable through
 * IExceptionLogLevel.
 */
using System.Collections.Generic;

namespace jalneLio.Common.Exceptions
{
    public class CommonKeyNotFoundException : KeyNotFoundException, IExceptionLogLevel
    {
        public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;

        public CommonKeyNotFoundException(string message) : base(message)
        {
        }
    }
}
