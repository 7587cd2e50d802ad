/*
 * Declares import mapping lookups keyed by import Guid, exported Guid and type name, returning the
 * mapping entity, its string value or an existence flag.
 */
using System;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.CompanyExport;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyImportMappingRepository : IRepository<CompanyImportMapping>
    {
        CompanyImportMapping TryGet(ISession session, Guid importId, string typeName, Guid exportedId);
        string GetMappingValue(ISession session, Guid importId, string typeName, Guid exportedId);
        /// <summary>
        /// typeNames is a params array, so one call can check several type names for the same
        /// exported id; Exists below accepts them the same way.
        /// </summary>
        string TryGetMappingValue(ISession session, Guid importId, Guid exportedId, params string[] typeNames);
        bool Exists(ISession session, Guid importId, Guid exportedId, params string[] typeNames);
    }
}
