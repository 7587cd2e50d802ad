/*
 * Holds a user's sign-in context for the wire: CRM ids, user name, role code, locale, cloud flag
 * and domain name, each under a camelCase name.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data
{
    [DataContract]
    public class AuthRequest
    {
        /// <summary>
        /// Nothing here is required, so an absent list stays null rather than empty.
        /// </summary>
        [DataMember(Name = "crmIds")]
        public List<int> CrmIds { get; set; }

        [DataMember(Name = "username")]
        public string Username { get; set; }

        [DataMember(Name = "roleCode")]
        public string RoleCode { get; set; }

        [DataMember(Name = "locale")]
        public string Locale { get; set; }

        [DataMember(Name = "isCloudUser")]
        public bool IsCloudUser { get; set; }

        [DataMember(Name = "domainName")]
        public string DomainName { get; set; }
    }
}
