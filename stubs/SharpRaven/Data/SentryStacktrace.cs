// Stand-in for SharpRaven (not served): the stack trace of a reported exception.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace SharpRaven.Data
{
    public class SentryStacktrace
    {
        public SentryStacktrace(Exception exception)
        {
            Frames = (exception.StackTrace ?? string.Empty)
                .Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Trim())
                .ToList();
        }

        [JsonProperty("frames")]
        public IList<string> Frames { get; }

        public override string ToString()
        {
            return string.Join(Environment.NewLine, Frames);
        }
    }
}
