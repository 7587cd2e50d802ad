/*
 * Pairs a DaldeZaPermissions value with the organization it applies to, identified by the
 * organization's id and name.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Accounts;

namespace jalneLio.Service.Contracts.Data.UserGroup
{
    [DataContract(Name = "userGroupOrganizationPermissions")]
    [KnownType(typeof (UserGroupOrganizationPermissions))]
    public class UserGroupOrganizationPermissions
    {
        /// <summary>
        /// Права
        /// </summary>
        [DataMember(IsRequired = true)]
        public DaldeZaPermissions Permissions { get; set; }

        /// <summary>
        /// Идентификатор организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Наименование организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public string OrganizationName { get; set; }

        /// <summary>
        /// Produces one line of text in the form "Rights:…, OrganizationId:…, OrganizationName:…".
        /// Permissions is rendered by its own ToString, and a null name comes out empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Rights:{0}, OrganizationId:{1}, OrganizationName:{2}", Permissions, OrganizationId, OrganizationName);
        }
    }
}
