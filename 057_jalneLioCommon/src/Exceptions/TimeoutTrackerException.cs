/*
 * OperationCanceledException subtype, so code catching cancellation also catches it.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class TimeoutTrackerException : OperationCanceledException
    {
        public TimeoutTrackerException(string message) : base(message)
        {
        }
    }
}
