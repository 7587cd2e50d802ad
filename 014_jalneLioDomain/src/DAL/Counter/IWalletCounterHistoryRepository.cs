/*
 * Declares storage for wallet counter history rows keyed by int. It offers reads per company, a
 * period calculation, lists of companies to calculate or to check for consistency, and a clean-up
 * per company that returns an int.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    public interface IWalletCounterHistoryRepository : IRepository<WalletCounterHistory, int>
    {
        IList<WalletCounterHistory> Get(ISession session, Company company);
        IList<WalletCounterHistory> GetLast(ISession session, Company company);

        DateTimeOffset CalculatePeriod(ISession session, Company company);
        IList<Company> GetCompaniesToCalculate(ISession session);
        IList<Company> GetCompaniesToCheckConsistency(ISession session);

        /// <summary>
        /// Unlike the other members it takes no session and no company, only returning a
        /// DateTimeOffset.
        /// </summary>
        DateTimeOffset GetCalculateDateForToday();

        int CleanUp(ISession session, Company company);
    }
}
