/*
 * Resolves the OrganizationExtended records linked to an API client, found by client name and a
 * required ApiAccessRight, either as a list or for one organization id.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IApiClientToOrganizationLinkDataProvider
    {
        IList<OrganizationExtended> GetLinkedOrganizations(ISession session, string apiClientName, ApiAccessRight accessRight);
        OrganizationExtended GetLinkedOrganizationInfo(ISession session, string apiClientName, Guid organizationId, ApiAccessRight accessRight);
    }
}
