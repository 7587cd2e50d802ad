/*
 * Declares storage for RMQ credentials issued to POS servers. It filters by active, revoked or
 * marked-for-deletion status, gives the highest generation and latest credential per server state,
 * and offers a paged read by organization ids.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;
using jalneLio.Service.Contracts.Common;

using NHibernate;

namespace jalneLio.Domain.DAL.Monitoring
{
    public interface IPosRmqCredentialRepository : IRepository<PosRmqCredential>
    {
        IList<PosRmqCredential> GetActive(ISession session, PosServerState posServerState);
        /// <summary>
        /// With no server state this overload covers every server; the next one narrows to one.
        /// </summary>
        IList<PosRmqCredential> GetNotRevoked(ISession session);
        IList<PosRmqCredential> GetNotRevoked(ISession session, PosServerState posServerState);
        /// <summary>
        /// Returns the highest int generation recorded for the given server state.
        /// </summary>
        int GetMaxGeneration(ISession session, jalneLio.Domain.BO.Monitoring.PosServerState posServerState);
        (IList<PosRmqCredential>, int) GetByOrganizationIds(
            ISession session,
            ICollection<Guid> organizationIds,
            FilterSet filterSet,
            bool onlyNotRevoked = false);
        IList<PosRmqCredential> GetMarkedForDeletionNotRevoked(ISession session);
        PosRmqCredential GetLatest(ISession session, PosServerState posServerState);
        PosRmqCredential TryGetByCredentialId(ISession session, Guid credentialId);
    }
}
