/*
 * Pairs an organization's Guid with its name; both members must be present when deserializing.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class OrgnizationInfoResponce
    {
        [DataMember(Name = "organizationId", IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(Name = "organizationName", IsRequired = true)]
        public string OrganizationName { get; set; }
    }
}
