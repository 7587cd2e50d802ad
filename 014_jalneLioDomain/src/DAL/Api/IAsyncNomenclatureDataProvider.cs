/*
 * Adds a Task-returning form of GetInternalNomenclatureData, with the same session,
 * organization-or-network id and usePatternOrganization default of true.
 */
using System;
using System.Threading.Tasks;
using jalneLio.Service.Contracts.Data.Nomenclature;
using NHibernate;

namespace jalneLio.Domain.DAL.Api
{
    public interface IAsyncNomenclatureDataProvider : INomenclatureDataProvider
    {
        Task<NomenclatureInfoData> GetInternalNomenclatureDataAsync(ISession session, Guid organizationOrNetworkId, bool usePatternOrganization = true);
    }
}
