/*
 * Describes a terminal record keyed by a required crmId string instead of an organization id.
 * Unlike DeliveryTerminal, the restaurant and group names use the shorter member names
 * restaurantName and groupName.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliverySettings.DeliveryTerminals
{
    [DataContract]
    public class DeliveryTerminalInfo
    {
        [DataMember(Name = "deliveryTerminalId", IsRequired = true)]
        public Guid DeliveryTerminalId { get; set; }

        [DataMember(Name = "crmId", IsRequired = true)]
        public string CrmId { get; set; }

        [DataMember(Name = "restaurantName", IsRequired = true)]
        public string DeliveryRestaurantName { get; set; }

        [DataMember(Name = "groupName", IsRequired = false)]
        public string DeliveryGroupName { get; set; }

        [DataMember(Name = "externalRevision", IsRequired = false)]
        public long? ExternalRevision { get; set; }

        [DataMember(Name = "technicalInformation", IsRequired = false)]
        public string TechnicalInformation { get; set; }

        [DataMember(Name = "address", IsRequired = false)]
        public string Address { get; set; }

        [DataMember(Name = "protocolVersion", IsRequired = false)]
        public int ProtocolVersion { get; set; }

        /// <summary>
        /// Formats a one-line label. For restaurant Pizza, crmId 42 and some Guid, it yields "Pizza
        /// (crmId=42), id:" followed by the Guid; a null name or crmId prints as empty text.
        /// </summary>
        public override string ToString()
        {
            return $"{DeliveryRestaurantName} (crmId={CrmId}), id:{DeliveryTerminalId}";
        }
    }
}
