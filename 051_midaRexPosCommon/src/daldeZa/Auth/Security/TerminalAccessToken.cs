using System;
using Newtonsoft.Json;

namespace daldeZa.Auth.Security
{
    /// <summary>
    /// The content of a terminal token, as it is encrypted into the token text.
    /// </summary>
    internal sealed class TerminalAccessToken : IAccessTokenData, ITerminalAccessToken
    {
        [JsonProperty("u")]
        public string UserName { get; set; }

        [JsonProperty("t")]
        public string TerminalId { get; set; }

        [JsonProperty("e")]
        public DateTime ValidTillUtc { get; set; }

        [JsonProperty("m")]
        public string TokenMarker { get; set; }
    }
}
