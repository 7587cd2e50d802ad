/*
 * Links one API client to one organization by their Guid ids, records the access rights that this
 * link grants, and carries a Revision for IRevision.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Api;


namespace jalneLio.Domain.DAL.Api
{
    public class ApiClientToOrganizationLinkInfo: IRevision
    {
        public Guid Id { get; set; }
        public long Revision { get; set; }
        public Guid ApiClientId { get; set; }
        public Guid OrganizationId { get; set; }
        public ApiAccessRight AccessRights { get; set; }

        public ApiClientToOrganizationLinkInfo() { }
    }
}
