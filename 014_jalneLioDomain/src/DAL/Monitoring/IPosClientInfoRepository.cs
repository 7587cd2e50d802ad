/*
 * Declares storage for POS client records keyed by int. It offers a lookup for one client and
 * reads per company.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;

using NHibernate;

namespace jalneLio.Domain.DAL.Monitoring
{
    public interface IPosClientInfoRepository : IRepository<PosClientInfo, int>
    {
        /// <summary>
        /// Identifies a client by company id, POS id and terminal id together.
        /// </summary>
        PosClientInfo TryGet(ISession session, short companyId, Guid posId, string terminalId);
        IList<PosClientInfo> GetByCompany(ISession session, short companyId);
        /// <summary>
        /// Takes an array of company ids and returns a lazily typed IEnumerable of terminal infos.
        /// </summary>
        IEnumerable<PosClientTerminalInfo> GetTerminalInfosByCompanyIds(ISession session, short[] companyIds);
    }
}
