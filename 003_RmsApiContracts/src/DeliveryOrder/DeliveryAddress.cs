/*
 * Describes where an order goes: city, street by name or by classifier id, house details, region
 * and an external cartography id. Every member is optional. Members without an explicit IsRequired
 * take its default of false, so they behave the same as those marked false.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryAddress
    {
        [DataMember(IsRequired = false, Name="city")]
        public string City { get; set; }

        /// <summary>
        /// Still read and written under streetId despite being obsolete, so payloads that carry it
        /// keep deserializing. It is a nullable Guid, while StreetClassifierId below is a string.
        /// </summary>
        [DataMember(IsRequired = false, Name="streetId")]
        [Obsolete("Id is not set in any code")]
        public Guid? StreetId { get; set; }

        [DataMember(IsRequired = false, Name = "streetClassifierId")]
        public string StreetClassifierId { get; set; }

        [DataMember(IsRequired = false, Name="street")]
        public string Street { get; set; }

        [DataMember(IsRequired = false, Name="index")]
        public string Index { get; set; }

        [DataMember(IsRequired = false, Name="home")]
        public string Home { get; set; }

        [DataMember(Name="housing")]
        public string Housing { get; set; }

        [DataMember(Name="apartment")]
        public string Apartment { get; set; }

        [DataMember(Name="entrance")]
        public string Entrance { get; set; }

        [DataMember(Name="floor")]
        public string Floor { get; set; }

        [DataMember(Name="doorphone")]
        public string Doorphone { get; set; }

        [DataMember(Name="comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Nullable, so an address without regionId keeps null instead of Guid.Empty.
        /// </summary>
        [DataMember(Name="regionId")]
        public Guid? RegionId { get; set; }

        [DataMember(IsRequired = false, Name = "externalCartographyId")]
        public string ExternalCartographyId { get; set; }
    }
}
