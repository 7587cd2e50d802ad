using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    /// <summary>
    /// Programs carry revisions and follow their company when it is merged, so lookups go through
    /// the company.
    /// </summary>
    public interface IAppleWalletProgramRepository :
        IMergedToCompanyRepository<AppleWalletProgram>,
        IRevisionRepository<AppleWalletProgram>
    {
        /// <summary>
        /// Получить программу, привязанную к компании
        /// </summary>
        /// <param name="session">NHIbernate сессия</param>
        /// <param name="company">Компания</param>
        /// <returns>Найденная программа или <c>null</c>, если в компании нет программы</returns>
        AppleWalletProgram TryGetByCompany(ISession session, ICompany company);

        /// <summary>
        /// Получить программу, привязанную к компании
        /// </summary>
        /// <param name="session">NHIbernate сессия</param>
        /// <param name="company">Компания</param>
        /// <returns>Найденная программа</returns>
        AppleWalletProgram GetByCompany(ISession session, ICompany company);

        /// <summary>
        /// Найти программу с включенной отправкой Push-уведомлений в указанной компании или сети компаний
        /// </summary>
        /// <param name="session">NHIbernate сессия</param>
        /// <param name="organizationOrNetworkId">ID компании или сети</param>
        /// <returns><c>True</c>, если в компании есть программа с включенной отправкой Push-уведомлений, иначе  <c>False</c></returns>
        bool HasConfiguredPushProgram(ISession session, Guid organizationOrNetworkId);
    }
}
