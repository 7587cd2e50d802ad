/*
 * A product Guid with its decimal balance, both required; the organization and terminal come from
 * the enclosing StopListAtOrganization.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;

namespace RmsApi.Contracts.StopList
{
    [DataContract]
    public class StopListItem
    {
        [DataMember(Name = "balance", IsRequired = true)]
        public decimal Balance { get; set; }

        [DataMember(Name = "productId", IsRequired = true)]
        public Guid ProductId { get; set; }
    }
}
