/*
 * Holds an order location as a decimal latitude and longitude. Both are required, so a coordinates
 * object missing either one fails to deserialize.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class CoordinatesInfo
    {
        [DataMember(IsRequired = true, Name = "latitude")]
        public decimal Latitude { get; set; }

        [DataMember(IsRequired = true, Name = "longitude")]
        public decimal Longitude { get; set; }
    }
}
