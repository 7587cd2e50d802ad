/*
 * Groups StopListItem entries under one required organization Guid and an optional terminal Guid;
 * the items list is also required.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.StopList
{
    [DataContract]
    public class StopListAtOrganization
    {
        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(Name = "deliveryTerminalId", IsRequired = false)]
        public Guid? DeliveryTerminalId { get; set; }

        [DataMember(Name = "items", IsRequired = true)]
        public List<StopListItem> Items { get; set; }
    }
}
