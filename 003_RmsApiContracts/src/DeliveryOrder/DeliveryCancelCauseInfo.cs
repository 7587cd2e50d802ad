/*
 * Names why a delivery was cancelled, as an id and name pair that are both required.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryCancelCauseInfo
    {
        [DataMember(IsRequired = true, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name="name")]
        public string Name { get; set; }
    }
}
