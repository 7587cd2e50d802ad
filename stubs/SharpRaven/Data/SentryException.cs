// Stand-in for SharpRaven (not served): one exception of a reported exception chain.
using System;
using Newtonsoft.Json;

namespace SharpRaven.Data
{
    public class SentryException
    {
        public SentryException(Exception exception)
        {
            Type = exception.GetType().Name;
            Module = exception.GetType().Namespace;
            Value = exception.Message;
            Stacktrace = exception.StackTrace == null ? null : new SentryStacktrace(exception);
        }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("value")]
        public string Value { get; set; }

        [JsonProperty("module")]
        public string Module { get; set; }

        [JsonProperty("stacktrace")]
        public SentryStacktrace Stacktrace { get; set; }
    }
}
