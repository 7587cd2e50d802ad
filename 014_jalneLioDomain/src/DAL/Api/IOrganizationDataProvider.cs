/*
 * Looks up OrganizationExtended records by CRM id, UOC id or Guid within a caller session. It also
 * offers batch forms that return dictionaries, and can update a record.
 */
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IOrganizationDataProvider
    {
        OrganizationExtended TryGetByCrmId(ISession session, string crmId);
        OrganizationExtended TryGetByUocId(ISession session, Guid crmId);
        OrganizationExtended GetById(ISession session, Guid id);
        OrganizationExtended TryGetById(ISession session, Guid id);
        /// <summary>
        /// The batch lookup returns a dictionary keyed by Guid rather than a list.
        /// </summary>
        IDictionary<Guid, OrganizationExtended> GetByIds(ISession session, IEnumerable<Guid> ids);
        void Update(ISession session, OrganizationExtended organization);
        /// <summary>
        /// Batch form of TryGetByCrmId that returns a dictionary keyed by CRM id string.
        /// </summary>
        IDictionary<string, OrganizationExtended> TryGetByCrmIds(ISession session, IEnumerable<string> crmId);
    }
}
