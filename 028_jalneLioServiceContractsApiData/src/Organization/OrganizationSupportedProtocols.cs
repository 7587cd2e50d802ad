/*
 * Wraps the list of supported protocols; the key must be present on input, though code can leave
 * the list null.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class OrganizationSupportedProtocols
    {
        [DataMember(Name = "SupportedProtocols", IsRequired = true)]
        public List<OrganizationSupportedProtocol> SupportedProtocols { get; set; }
    }
}
