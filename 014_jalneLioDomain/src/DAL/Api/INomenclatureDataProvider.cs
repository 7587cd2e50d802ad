/*
 * Reads nomenclature for an organization or network id within a caller session. InvalidateCache
 * takes no session and a nullable organization id.
 */
using System;
using System.Collections.Generic;
using jalneLio.Service.Contracts.Data.Nomenclature;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface INomenclatureDataProvider
    {
        /// <summary>
        /// By default deleted items are included and the pattern organization is used; pass false
        /// to change either.
        /// </summary>
        IList<NomenclatureInfo> GetInternalNomenclature(ISession session, Guid organizationOrNetworkId, bool isDeletedInclude = true, bool usePatternOrganization = true);
        NomenclatureInfoData GetInternalNomenclatureData(ISession session, Guid organizationOrNetworkId, bool usePatternOrganization = true);
        void InvalidateCache(Guid? organizationId);
    }
}
