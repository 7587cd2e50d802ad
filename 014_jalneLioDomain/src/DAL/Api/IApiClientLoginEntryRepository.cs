/*
 * Declares the repository for API client login entries. It combines the lookups of
 * IApiClientLoginEntryDataProvider with revision and company-merge support from the inherited
 * repository interfaces. Every method takes an NHibernate ISession from the caller, so the caller
 * owns the session and its transaction. Entries can be found by name, string key, application,
 * application and owner, or company.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.ApplicationMarket;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IApiClientLoginEntryRepository : IApiClientLoginEntryDataProvider, IRevisionRepository<ApiClientLoginEntry>, IMergedToCompanyRepository<ApiClientLoginEntry>
    {
        /// <summary>
        /// Удаление без пометки IsDeleted с удалением всех зависимостей
        /// </summary>
        /// <param name="session"></param>
        /// <param name="apiClientLoginEntryId"></param>
        void RemoveWithLinks(ISession session, Guid apiClientLoginEntryId);

        /// <summary>
        /// Reports only whether an entry with this key exists; GetByStringKeyIfExists returns the
        /// entry itself.
        /// </summary>
        bool CheckUserWithSameStringKeyExist(ISession session, string stringKey);

        /// <summary>
        /// Возвращает десериализованный API-клиент
        /// </summary>
        /// <returns> Null, если запись не найдена </returns>
        ApiClientLoginEntry GetByStringKeyIfExists(ISession session, string stringKey);
        /// <summary>
        /// The Get and TryGet forms of the application lookups take identical parameters and differ
        /// only in their prefix.
        /// </summary>
        ApiClientLoginEntry GetByApplicationAndOwner(ISession session, Application application, Guid ownerId);
        ApiClientLoginEntry TryGetByApplicationAndOwner(ISession session, Application application, Guid ownerId);
        ApiClientLoginEntry TryGetByApplication(ISession session, Application application);
        ApiClientLoginEntry GetByApplication(ISession session, Application application);

        IList<string> GetAllUserNames(ISession session);
        ApiClientLoginEntry TryGetByName(ISession session, string userName);
        /// <summary>
        /// Returns only the identifier, as a nullable Guid, rather than loading the whole entry.
        /// </summary>
        Guid? TryGetIdByName(ISession session, string userName);
        /// <summary>
        /// Takes a revision number and returns lightweight ApiClientLoginEntryInfo records rather
        /// than full entities.
        /// </summary>
        IList<ApiClientLoginEntryInfo> GetByMaxKnownRevisionOptimized(ISession session, long maxKnownRevision);
        IList<ApiClientLoginEntry> GetByCompanyId(ISession session, short companyId);
        /// <summary>
        /// Returns a count for one company, keyed by its short company id like GetByCompanyId.
        /// </summary>
        int GetPosClientCount(ISession session, short companyId);
    }
}
