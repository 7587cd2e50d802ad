/*
 * Declares per-export revision tracking: listing revisions by export Guid, recording sent data,
 * and marking the revisions of a given packet as confirmed.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.CompanyExport;
using jalneLio.Service.Contracts.Data;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICompanyExportRevisionRepository : IRepository<CompanyExportRevision>
    {
        IList<CompanyExportRevision> GetRevisions(ISession session, Guid exportId);
        /// <summary>
        /// The data maps a string key to lists of export contracts, and the whole map is recorded
        /// against one export.
        /// </summary>
        void AddOrUpdateSentRevisions(ISession session, CompanyExport export, IReadOnlyDictionary<string, List<CompanyExportDataContract>> data);

        void SetPacketRevisionsConfirmed(ISession session, Guid exportId, Guid packetId);
    }
}
