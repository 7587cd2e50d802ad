/*
 * Stores POS client records keyed by terminal id. It selects records due for export by comparing
 * LastUpdate with LastExchangeDate, and stamps the exchange date once they are sent.
 */
using System;
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;

namespace Quarimex.Pos.Dal.Hibernate
{
    public class PosClientInfoRepository : Repository<PosClientInfo, int>, IPosClientInfoRepository
    {
        public PosClientInfo TryGetByTerminal(ISession session, string terminalId)
        {
            return session.QueryOver<PosClientInfo>().Where(c => c.TerminalId == terminalId)
                .SingleOrDefault();
        }

        public IList<PosClientInfo> GetNotExported(ISession session, int count)
        {
            // The cutoff is 24 hours before now. A client last exchanged 25 hours ago that has
            // changed since then is picked; one exchanged 23 hours ago is not.
            var date = SystemTime.NowOffset.AddHours(-24);
            // The oldest pending updates come first, capped at count rows.
            return session.QueryOver<PosClientInfo>()
                .Where(x => x.LastExchangeDate < date)
                .And(x => x.LastUpdate > x.LastExchangeDate)
                .OrderBy(x => x.LastUpdate).Asc
                .Take(count)
                .List();
        }

        public void SetExchangeDate(ISession session, IEnumerable<string> terminalIds, DateTimeOffset date)
        {
            foreach (var terminalId in terminalIds)
            {
                // Each terminal is loaded and updated on its own, so each id costs one query.
                var info = TryGetByTerminal(session, terminalId);
                info.LastExchangeDate = date;
                Update(session, info);
            }
        }
    }
}
