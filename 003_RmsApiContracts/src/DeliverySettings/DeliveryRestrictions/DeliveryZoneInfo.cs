/*
 * Has the same shape and member names as DeliveryZone and is used by DeliveryRestrictionsInfo.
 * Name and coordinates are both required when deserializing.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using RmsApi.Contracts.MobileDelivery;

namespace RmsApi.Contracts.DeliverySettings.DeliveryRestrictions
{
    [DataContract]
    public class DeliveryZoneInfo
    {
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "coordinates", IsRequired = true)]
        public List<CoordinatesInfo> Coordinates { get; set; }
    }
}
