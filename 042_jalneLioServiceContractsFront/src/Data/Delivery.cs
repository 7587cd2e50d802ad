/*
 * Data contract for an order's delivery. It holds a required external id, date and delivery type,
 * plus optional address parts and doorstep details as plain strings. No member sets a Name, so
 * each one travels under its property name.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "Delivery", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class Delivery
    {
        /// <summary>
        /// ExternalId, DeliveryDate and DeliveryType are required, so a message that lacks any of
        /// them fails to deserialize.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid ExternalId { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime DeliveryDate { get; set; }

        [DataMember(IsRequired = true)]
        public DeliveryType DeliveryType { get; set; }

        /// <summary>
        /// The address is split into free-text parts that are not validated here, and any of them
        /// may be null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string AddressCity { get; set; }

        [DataMember(IsRequired = false)]
        public string AddressRegion { get; set; }

        [DataMember(IsRequired = false)]
        public string AddressStreet { get; set; }

        [DataMember(IsRequired = false)]
        public string AddressHouse { get; set; }

        [DataMember(IsRequired = false)]
        public string AddressBuilding { get; set; }

        [DataMember(IsRequired = false)]
        public string AddressFlat { get; set; }

        [DataMember(IsRequired = false)]
        public string SourceKey { get; set; }

        [DataMember(IsRequired = false)]
        public string Entrance { get; set; }

        [DataMember(IsRequired = false)]
        public string Floor { get; set; }

        [DataMember(IsRequired = false)]
        public string Doorphone { get; set; }

        [DataMember(IsRequired = false)]
        public string MarketingSource { get; set; }
    }
}
