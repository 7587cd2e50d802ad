/*
 * Abstract base that adds optional organization and network ids, both strings, to ApiRequest;
 * derived requests inherit these members.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "organizationApiRequest")]
    public abstract class OrganizationApiRequest : ApiRequest
    {
        [DataMember(Name = "organizationId", IsRequired = false)]
        public string OrganizationId { get; set; }
        
        [DataMember(Name = "networkId", IsRequired = false)]
        public string NetworkId { get; set; }
    }
}
