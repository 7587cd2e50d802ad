using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IPosClientInfoRepository : IRepository<PosClientInfo, int>
    {
        PosClientInfo TryGetByTerminal(ISession session, string terminalId);

        IList<PosClientInfo> GetNotExported(ISession session, int count);

        /// <summary>
        /// Gives all the listed terminals the same date, with its offset.
        /// </summary>
        void SetExchangeDate(ISession session, IEnumerable<string> terminalIds, DateTimeOffset date);
    }
}
