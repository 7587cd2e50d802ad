/*
 * Pairs an organization id with the permissions granted there. The parameterless constructor
 * leaves both values at their defaults so they can be set one property at a time.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL.Dto
{
    public class UserPermissionsDto
    {
        public Guid OrganizationId { get; set; }
        public DaldeZaPermissions Permissions { get; set; }

        public UserPermissionsDto()
        {
            
        }

        public UserPermissionsDto(Guid organizationId, DaldeZaPermissions permissions)
        {
            OrganizationId = organizationId;
            Permissions = permissions;
        }
    }
}
