/*
 * Data-contract value placing a pass at a latitude and longitude together with a relevantText
 * string. All three members are required during deserialization and are otherwise set only by the
 * constructor or subclasses.
 */
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.AppleWallet
{
    [DataContract]
    public class AppleWalletLocation
    {
        protected AppleWalletLocation()
        {
        }

        public AppleWalletLocation(double latitude, double longitude, string relevantText)
        {
            Latitude = latitude;
            Longitude = longitude;
            RelevantText = relevantText;
        }

        // Properties

        [DataMember(Name = "latitude", IsRequired = true)]
        public double Latitude { get; protected set; }

        [DataMember(Name = "longitude", IsRequired = true)]
        public double Longitude { get; protected set; }

        [DataMember(Name = "relevantText", IsRequired = true)]
        public string RelevantText { get; protected set; }
    }
}
