/*
 * Declares data access for Google Wallet passes. It finds passes by magnet card, by card id or by
 * program, and gathers wallet statistics per organization.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.GooglePay;
using jalneLio.Domain.Result;

using NHibernate;

namespace jalneLio.Domain.DAL.GooglePay
{
    public interface IGooglePayPassRepository : IRepository<GooglePayPass>
    {
        /// <summary>
        /// Takes the MagnetCard entity and returns at most one pass, while GetPasses below takes a
        /// Guid and returns a list.
        /// </summary>
        GooglePayPass TryGetByMagnetCard(ISession session, MagnetCard magnetCard);

        IList<GooglePayPass> GetPasses(ISession session, Guid magnetCard);

        /// <summary> Получить все passes, привязанные к публикации. </summary>
        IList<GooglePayPass> GetAllByGooglePayProgram(ISession session, GooglePayProgram program);

        /// <summary>
        /// Takes only a session and returns one statistics entry list that spans organizations.
        /// </summary>
        IList<BraratroWalletOrganizationStatistic> GetGoogleWalletStatisticsInfosByOrganizations(ISession session);
    }
}
