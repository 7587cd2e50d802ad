// Stand-in for SharpRaven (not served): one step of the trail sent with the next event.
using System;
using Newtonsoft.Json;

namespace SharpRaven.Data
{
    public class Breadcrumb
    {
        public Breadcrumb(string category)
        {
            Category = category;
            Timestamp = DateTime.UtcNow;
        }

        [JsonProperty("category")]
        public string Category { get; }

        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("timestamp")]
        public DateTime Timestamp { get; }
    }
}
