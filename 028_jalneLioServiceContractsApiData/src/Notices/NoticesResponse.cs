/*
 * Response contract with required notices data and an optional organization id.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Notices
{
    [DataContract]
    public class NoticesResponse
    {
        [DataMember(Name = "data", IsRequired = true)]
        public string Data { get; set; }

        /// <summary>
        /// Guid is not nullable, so when the field is absent it stays Guid.Empty.
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = false)]
        public Guid OrganizationId { get; set; }
    }
}
