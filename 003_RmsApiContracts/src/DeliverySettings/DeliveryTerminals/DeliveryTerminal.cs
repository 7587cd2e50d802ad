/*
 * Describes one delivery terminal of an organization: its id, restaurant and group names, address,
 * opening hours from the order contracts, an external revision, technical text and a protocol
 * version.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.Orders;

namespace RmsApi.Contracts.DeliverySettings.DeliveryTerminals
{
    [DataContract]
    public class DeliveryTerminal
    {
        /// <summary>
        /// Nullable yet required: the member must appear, but it may hold null.
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid? OrganizationId { get; set; }

        [DataMember(Name = "deliveryGroupName", IsRequired = false)]
        public string DeliveryGroupName { get; set; }

        [DataMember(Name = "deliveryRestaurantName", IsRequired = true)]
        public string DeliveryRestaurantName { get; set; }

        [DataMember(Name = "deliveryTerminalId", IsRequired = true)]
        public Guid DeliveryTerminalId { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "address", IsRequired = false)]
        public string Address { get; set; }

        /// <summary>
        /// An array of OpeningHours from RmsApi.Contracts.Orders; it stays null when the member is
        /// absent.
        /// </summary>
        [DataMember(Name = "openingHours", IsRequired = false)]
        public OpeningHours[] OpeningHours { get; set; }

        [DataMember(Name = "externalRevision", IsRequired = false)]
        public long? ExternalRevision { get; set; }

        [DataMember(Name = "technicalInformation", IsRequired = false)]
        public string TechnicalInformation { get; set; }

        /// <summary>
        /// Optional and not nullable, so an absent protocolVersion reads as 0.
        /// </summary>
        [DataMember(Name = "protocolVersion", IsRequired = false)]
        public int ProtocolVersion { get; set; }
    }
}
