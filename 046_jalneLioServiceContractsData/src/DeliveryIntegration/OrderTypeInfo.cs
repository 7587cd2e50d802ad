/*
 * Describes an order type with its delivery type and deletion flag, serialized under fixed
 * lowercase member names.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration
{
    [DataContract]
    public class OrderTypeInfo
	{
        /// <summary>
        /// The Name arguments, not the property names, set the wire keys, so renaming a property
        /// keeps the contract.
        /// </summary>
        [DataMember(IsRequired = true, Name = "id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name = "name")]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Name = "deliveryType")]
        public DeliveryType DeliveryType { get; set; }

        [DataMember(IsRequired = true, Name = "isDeleted")]
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Parameterless constructor for serializers; the other one sets all four members.
        /// </summary>
        public OrderTypeInfo() {}

        public OrderTypeInfo(Guid id, string name, DeliveryType deliveryType, bool isDeleted)
        {
            Id = id;
            Name = name;
            DeliveryType = deliveryType;
            IsDeleted = isDeleted;
        }
    }

}
