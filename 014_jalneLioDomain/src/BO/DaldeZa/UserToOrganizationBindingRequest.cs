/*
 * Pending request to bind a user name to an organization with given permissions, identified by a
 * request id. The constructor and the UserName setter reject null names, and the Organization
 * setter rejects null. The creation time is stamped lazily on the first read when none was
 * assigned.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using System;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class UserToOrganizationBindingRequest : BaseEntity, IOrganizationLinkedEntity
    {
        private string userName;
        private Guid requestId;
        private DaldeZaPermissions permissions;
        private OrganizationExtended organization;
        private DateTime? whenCreated;

        protected UserToOrganizationBindingRequest()
        {}

        public UserToOrganizationBindingRequest(
            string userName,
            Guid requestId,
            OrganizationExtended organization,
            DaldeZaPermissions permissions)
        {
            // Rejects a null userName, but organization is written straight to the field here, so
            // the setter's null check does not apply to it.
            this.userName = userName ?? throw new ArgumentNullException(nameof(userName));
            this.requestId = requestId;
            this.permissions = permissions;
            this.organization = organization;
        }

        public virtual string UserName
        {
            get
            {
                return userName;
            }
            set
            {
                userName = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        /// <summary>
        /// Exposes the extended organization through the plain Organization type the interface
        /// expects.
        /// </summary>
        Organization IOrganizationLinkedEntity.Organization => Organization;
            
        public virtual OrganizationExtended Organization
        {
            get
            {
                return organization;
            }
            set
            {
                organization = value ?? throw new ArgumentNullException(nameof(value));
            }
        }

        public virtual DaldeZaPermissions Permissions
        {
            get
            {
                return permissions;
            }
            set
            {
                permissions = value;
            }
        }

        public virtual Guid RequestId
        {
            get
            {
                return requestId;
            }
            set
            {
                requestId = value;
            }
        }

        public virtual DateTime WhenCreated
        {
            get
            {
                // With no assigned value, the first read stores SystemTime.Now and later reads
                // return that same moment, so the time reflects first access, not construction.
                if (!whenCreated.HasValue)
                {
                    whenCreated = SystemTime.Now;
                }

                return whenCreated.Value;
            }
            set
            {
                whenCreated = value;
            }
        }
    }
}
