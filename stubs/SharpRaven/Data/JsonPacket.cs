// Stand-in for SharpRaven (not served): the event body that RavenClient sends to Sentry.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace SharpRaven.Data
{
    public class JsonPacket
    {
        public JsonPacket(string project, SentryEvent @event)
        {
            Project = project;
            EventID = Guid.NewGuid().ToString("n");
            TimeStamp = DateTime.UtcNow;
            Level = @event.Level.ToString().ToLowerInvariant();
            Message = @event.Message ?? @event.Exception?.Message;
            if (@event.Exception != null)
            {
                Exceptions = new List<SentryException>();
                // Sentry expects the innermost exception first.
                for (var e = @event.Exception; e != null; e = e.InnerException)
                    Exceptions.Insert(0, new SentryException(e));
            }
        }

        [JsonProperty("event_id")]
        public string EventID { get; set; }

        [JsonProperty("project")]
        public string Project { get; set; }

        [JsonProperty("timestamp")]
        public DateTime TimeStamp { get; set; }

        [JsonProperty("platform")]
        public string Platform { get; set; } = "csharp";

        [JsonProperty("level")]
        public string Level { get; set; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("exception", NullValueHandling = NullValueHandling.Ignore)]
        public List<SentryException> Exceptions { get; set; }

        [JsonProperty("release", NullValueHandling = NullValueHandling.Ignore)]
        public string Release { get; set; }

        [JsonProperty("tags")]
        public IDictionary<string, string> Tags { get; set; }

        [JsonProperty("breadcrumbs", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Breadcrumb> Breadcrumbs { get; set; }

        public string ToString(Formatting formatting)
        {
            return JsonConvert.SerializeObject(this, formatting);
        }
    }
}
