using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.AppleWallet;
using NHibernate;

namespace jalneLio.Domain.DAL.AppleWallet
{
    /// <summary>
    /// Form settings are tied to a company; uocId values are checked for uniqueness across
    /// companies.
    /// </summary>
    public interface IBraratroWalletFormSettingsRepository : ICompanyLinkedEntityRepository<BraratroWalletFormSettings>
    {
        /// <summary>
        /// Get IDs of companies which have BraratroWallet form settings that need to be updated
        /// </summary>
        /// <param name="session">NHIbernate session</param>
        /// <returns>List of companies IDs</returns>
        IList<short> GetCompanyIdsToUpdate(ISession session);
        
        /// <summary>
        /// Determines whether an BraratroWallet form settings entity with the specified uocId exists.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        /// <param name="uocId">UOC ID.</param>
        /// <returns>
        /// <c>true</c> if any corresponding BraratroWallet form settings exists; otherwise, <c>false</c>.
        /// </returns>
        bool ExistsByUocId(ISession session, Guid uocId);

        /// <summary>
        /// Determines whether an BraratroWallet form settings entity with the specified uocId exists in a mono company excluding the specified one.
        /// </summary>
        /// <param name="session">NHibernate session.</param>
        /// <param name="uocId">UOC ID.</param>
        /// <param name="excludeCompanyId">Excluding company ID.</param>
        /// <returns>
        /// <c>true</c> if any corresponding BraratroWallet form settings exists; otherwise, <c>false</c>.
        /// </returns>
        bool ExistsByUocIdInOtherCompany(ISession session, Guid uocId, short excludeCompanyId);

        /// <summary>
        /// Выполняет миграцию форм из исходной моно-компании в целевую моно-компанию.
        /// </summary>
        /// <param name="session">Открытая сессия</param>
        /// <param name="source">Исходная компания</param>
        /// <param name="target">Целевая компания</param>
        /// <param name="logger">Логгер</param>
        /// <param name="batchSize">Сколько записей обновлять за раз</param>
        /// <returns>Количество обновленных затронутых строк.</returns>
        int MigrateToCompany(ISession session, Company source, Company target, ILog logger, int? batchSize = null);
    }
}
