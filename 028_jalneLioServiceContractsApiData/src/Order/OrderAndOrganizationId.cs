/*
 * Pairs an Order with the Guid of its organization. Both are marked required.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Order
{
    [DataContract]
    public class OrderAndOrganizationId
    {
        [DataMember(Name = "order", IsRequired = true)]
        public Order Order { get; set; }

        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid OrganizationId { get; set; }
    }
}
