/*
 * Stores requests that bind users to organizations. Requests can be found by user name, by request
 * id, or as the not-yet-activated users related to an admin login entry. They can be removed by
 * user name or by request id.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IUserToOrganizationBindingRequestRepository : IRepository<UserToOrganizationBindingRequest>
    {
        IList<UserToOrganizationBindingRequest> GetForUserIfExists(ISession session, string userName);
        IList<UserToOrganizationBindingRequest> GetByRequestId(ISession session, Guid requestId);
        /// <summary>
        /// Takes the admin's DaldeZaLoginEntry; GetNotActivatedUser narrows the same query to one
        /// user name.
        /// </summary>
        IList<UserToOrganizationBindingRequest> GetRelatedNotActivatedUsers(ISession session, DaldeZaLoginEntry admin);
        IList<UserToOrganizationBindingRequest> GetNotActivatedUser(ISession session, DaldeZaLoginEntry admin, string notActivatedUser);
        /// <summary>
        /// Removes by user name; RemoveByRequestId below removes by request id instead.
        /// </summary>
        void RemoveAllForUser(ISession session, string userName);
        void RemoveByRequestId(ISession session, Guid requestId);
    }
}
