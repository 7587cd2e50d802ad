/*
 * Stores unconfirmed links between a POS id and a specific login info id. The link can be tested
 * for existence or fetched for one pair of ids.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IUnconfirmedSpecificLoginInfoToPosIdLinkRepository : IRepository<UnconfirmedSpecificLoginInfoToPosIdLink>
    {
        /// <summary>
        /// Both lookups take the POS id first and the login info id second.
        /// </summary>
        bool LinkExists(ISession session, Guid posId, Guid sliId);
        UnconfirmedSpecificLoginInfoToPosIdLink TryGet(ISession session, Guid posId, Guid sliId);
    }
}
