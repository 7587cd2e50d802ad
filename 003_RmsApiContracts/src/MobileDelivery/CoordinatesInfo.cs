/*
 * Carries a latitude and longitude pair as a data contract with both members required; the
 * constructor sets the values once, and the setters are private.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.MobileDelivery
{
    [DataContract]
    public class CoordinatesInfo
    {
        /// <summary>
        /// Stores both values exactly as given, with no range check.
        /// </summary>
        public CoordinatesInfo(decimal latitude, decimal longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        [DataMember(Name = "latitude", IsRequired = true)]
        public decimal Latitude { get; private set; }

        [DataMember(Name = "longitude", IsRequired = true)]
        public decimal Longitude { get; private set; }
    }
}
