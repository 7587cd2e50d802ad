/*
 * Reply record with an error flag, the Guid of the answered command and a string body, all
 * optional on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    /// <summary>
    /// Reply paired with a DaldeZaCommand through ResponseTo.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DaldeZaResponse
    {
        [DataMember(Name = "hasError", IsRequired = false)]
        public bool HasError { get; set; }
        /// <summary>
        /// Defaults to Guid.Empty, which is also what an absent value deserializes to.
        /// </summary>
        [DataMember(Name = "responseTo", IsRequired = false)]
        public Guid ResponseTo { get; set; } = Guid.Empty;
        [DataMember(Name = "body", IsRequired = false)]
        public string Body { get; set; }
    }
}
