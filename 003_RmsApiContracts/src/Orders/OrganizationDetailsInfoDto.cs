/*
 * Legal-entity details with the same four strings as CustomerOrganizationDetailsInfoDto plus a
 * nullable customer Guid. No member sets IsRequired, so all five are optional.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class OrganizationDetailsInfoDto
    {
        /// <summary>
        /// Nullable, so details can be sent without tying them to a customer.
        /// </summary>
        [DataMember(Name = "customerId")]
        public Guid? CustomerId { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "accountingReasonCode")]
        public string AccountingReasonCode { get; set; }

        [DataMember(Name = "address")]
        public string Address { get; set; }
    }
}
