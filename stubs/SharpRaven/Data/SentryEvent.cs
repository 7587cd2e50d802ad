// Stand-in for SharpRaven (not served): what a caller hands to RavenClient.Capture.
using System;

namespace SharpRaven.Data
{
    public class SentryEvent
    {
        public SentryEvent(string message)
        {
            Message = message;
        }

        public SentryEvent(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public string Message { get; set; }

        public ErrorLevel Level { get; set; } = ErrorLevel.Error;
    }
}
