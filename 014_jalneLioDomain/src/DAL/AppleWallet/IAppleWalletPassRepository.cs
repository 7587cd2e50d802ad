/*
 * Looks up Apple Wallet passes by serial number, magnet card or program, gathers statistics per
 * organization, and stamps last-modified on a set of pass ids, all through the caller's NHibernate
 * session.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.AppleWallet;
using jalneLio.Domain.Result;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    public interface IAppleWalletPassRepository :
        IRepository<AppleWalletPass>
    {
        AppleWalletPass TryGetBySerialNumber(ISession session, string serialNumber);
        AppleWalletPass TryGetByMagnetCard(ISession session, MagnetCard magnetCard);
        IList<AppleWalletPass> GetAllByProgram(ISession session, AppleWalletProgram program);
        IList<BraratroWalletOrganizationStatistic> GetAppleWalletStatisticsInfosByOrganizations(ISession session);
        /// <summary>
        /// Takes ids rather than loaded passes, so the passes need not be fetched first.
        /// </summary>
        void UpdateLastModified(ISession session, IReadOnlyCollection<Guid> ids);
    }
}
