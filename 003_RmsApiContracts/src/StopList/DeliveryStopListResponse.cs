/*
 * Stop lists grouped per organization, together with a required list of organization identifiers,
 * as strings, returned as unregistered.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;

namespace RmsApi.Contracts.StopList
{
    [DataContract]
    public class DeliveryStopListResponse
    {
        [DataMember(Name = "stopList", IsRequired = true)]
        public List<StopListAtOrganization> StopList { get; set; }
        
        [DataMember(Name = "unregisteredOrganizations", IsRequired = true)]
        public List<string> UnregisteredOrganizations { get; set; }
    }
}
