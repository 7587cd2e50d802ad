/*
 * Identifies one guest of an order by an id and a name, both of which must be present when a
 * payload is read.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DeliveryOrderGuest
    {
        [DataMember(IsRequired = true, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name="name")]
        public string Name { get; set; }
    }
}
