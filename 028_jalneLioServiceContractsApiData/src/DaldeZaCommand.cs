/*
 * Describes one command for the wire: type, command text, body, reply queue and a Guid id, all
 * five required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    [Serializable]
    [DataContract]
    public class DaldeZaCommand
    {
        [DataMember(Name = "commandType", IsRequired = true)]
        public string CommandType { get; set; }

        [DataMember(Name = "command", IsRequired = true)]
        public string Command { get; set; }

        [DataMember(Name = "body", IsRequired = true)]
        public string Body { get; set; }


        [DataMember(Name = "responseQueue", IsRequired = true)]
        public string ResponseQueue { get; set; }

        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "sourceKey", IsRequired = false)]
        public string SourceKey { get; set; }

        /// <summary>
        /// TimeoutMs is a plain int, so an absent value reads as 0, while MaxResults is nullable
        /// and stays null when not sent.
        /// </summary>
        [DataMember(Name = "timeoutMs", IsRequired = false)]
        public int TimeoutMs { get; set; }
        [DataMember(Name = "maxResults", IsRequired = false)]
        public int? MaxResults { get; set; }
    }
}
