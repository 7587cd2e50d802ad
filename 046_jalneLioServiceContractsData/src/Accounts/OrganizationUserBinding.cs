/*
 * Pairs an organization id with the permission flags a user holds in that organization.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Represents user's rights to specific organization
    /// </summary>
    [DataContract]
    public class OrganizationUserBinding
    {
        [DataMember(IsRequired = true)]
        public DaldeZaPermissions Permissions
        {
            get;
            set;
        }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId
        {
            get;
            set;
        }

        /// <summary>
        /// The flag enum prints as its member names joined by commas. For example, 0x3 gives
        /// "Rights:ViewReports, Guests", and 0xFFF gives "Rights:All".
        /// </summary>
        public override string ToString()
        {
            return $"Rights:{Permissions}, OrganizationId:{OrganizationId}";
        }
    }
}
