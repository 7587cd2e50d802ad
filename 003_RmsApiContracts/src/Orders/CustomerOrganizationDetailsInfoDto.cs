/*
 * Legal-entity details attached to a customer, as four strings: name, code, accounting reason code
 * and address. None of them sets IsRequired, so all are optional.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class CustomerOrganizationDetailsInfoDto
    {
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
