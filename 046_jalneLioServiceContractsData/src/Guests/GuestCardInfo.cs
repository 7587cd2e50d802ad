/*
 * Describes one guest card: id, track, number, optional expiry, type, activation flag and the
 * organization or network it belongs to.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class GuestCardInfo
    {
        [DataMember(IsRequired = true, Name = "id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name = "track")]
        public string Track { get; set; }

        [DataMember(IsRequired = true, Name = "number")]
        public string Number { get; set; }

        [DataMember(IsRequired = true, Name = "validToDate")]
        public DateTime? ValidToDate { get; set; }

        [DataMember(IsRequired = true, Name = "type")]
        public MagnetCardType Type { get; set; }

        [DataMember(IsRequired = true, Name = "isActivated")]
        public bool IsActivated { get; set; }

        /// <summary>
        /// The wire key is fixed by the Name argument, so renaming the property changes nothing for
        /// clients, while editing the key breaks them.
        /// </summary>
        [DataMember(IsRequired = true, Name = "organizationOrNetwordId")]
        public Guid OrganizationOrNetworkId { get; set; }

        /// <summary>
        /// NetworkId is a string here, while OrganizationOrNetworkId is a Guid.
        /// </summary>
        [DataMember(IsRequired = true, Name = "networkId")]
        public string NetworkId { get; set; }

        [DataMember(IsRequired = true, Name = "organizationName")]
        public string OrganizationName { get; set; }
    }
}
