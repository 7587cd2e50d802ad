/*
 * Declares a read of the contracts-version history for one POS server state.
 */
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;

using NHibernate;

namespace jalneLio.Domain.DAL.Monitoring
{
    public interface IPosContractsVersionHistoryRepository: IRepository<PosContractsVersionHistory>
    {
        IList<PosContractsVersionHistory> GetHistory(ISession session, PosServerState posState);
    }
}
