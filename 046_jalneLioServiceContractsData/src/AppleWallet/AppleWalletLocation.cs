/*
 * A location tied to a wallet pass: latitude and longitude as doubles plus a relevant-text string,
 * all set in the constructor.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class AppleWalletLocation
    {
        public AppleWalletLocation(double latitude, double longitude, string relevantText)
        {
            Latitude = latitude;
            Longitude = longitude;
            RelevantText = relevantText;
        }
        /// <summary>
        /// Coordinates are stored as given; no range check limits latitude or longitude.
        /// </summary>
        [DataMember(Name = "latitude", IsRequired = true)]
        public double Latitude { get; protected set; }
        [DataMember(Name = "longitude", IsRequired = true)]
        public double Longitude { get; protected set; }

        [DataMember(Name = "relevantText", IsRequired = true)]
        public string RelevantText { get; protected set; }
    }
}
