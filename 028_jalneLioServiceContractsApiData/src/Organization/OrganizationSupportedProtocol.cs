/*
 * One protocol entry an organization supports: an exchange type name, an integer version and a
 * description, all required on deserialization.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class OrganizationSupportedProtocol
    {
        [DataMember(Name = "protocolExchangeType", IsRequired = true)]
        public string ProtocolExchangeType { get; set; }

        [DataMember(Name = "version", IsRequired = true)]
        public int Version { get; set; }

        [DataMember(Name = "description", IsRequired = true)]
        public string Description { get; set; }
    }
}
