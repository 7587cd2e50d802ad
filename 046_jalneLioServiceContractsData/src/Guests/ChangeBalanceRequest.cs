/*
 * Carries a request to change a balance by Sum for a login entry within an organization.
 * LoginEntryId, OrganizationId and Sum must be present in incoming data, while SpecificLoginInfoId
 * and Comment may be left out.
 */
#pragma warning disable 1591

namespace jalneLio.Service.Contracts.Data.Guests
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class ChangeBalanceRequest
    {
        [DataMember(IsRequired = true)]
        public Guid LoginEntryId { get; set; }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }        

        [DataMember(IsRequired = true)]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? SpecificLoginInfoId { get; set; }

        [DataMember(IsRequired = false)]
        public string Comment { get; set; }
    }
}
