/*
 * Identifies a conception by id, name and code, all three of which must be present when a payload
 * is read.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class ConceptionInfo
    {
        [DataMember(IsRequired = true, Name="id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name="name")]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Name="code")]
        public string Code { get; set; }
    }
}
