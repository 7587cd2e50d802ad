/*
 * InvalidOperationException subtype carrying only a message, so invalid-operation handlers catch
 * it.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class TooManyRequestsException : InvalidOperationException
    {
        public TooManyRequestsException(string message) : base(message)
        {
        }
    }
}
