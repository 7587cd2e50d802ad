/*
 * Defines certificate data access beyond the generic repository, with every call taking an
 * NHibernate session from the caller. Lookups go by company and number. State changes take
 * explicit timestamps. Listings are paged. Batch migration moves rows from an organization to a
 * network.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Certificate;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICertificateRepository : IRepository<Certificate>
    {
        IList<Certificate> GetNotDeletedByNumbers(ISession session, ICompany company, IEnumerable<string> numbers);
        Certificate GetNotDeletedByNumber(ISession session, ICompany company, string number);
        /// <summary>
        /// includeDeleted defaults to false, so callers that omit it leave deleted certificates out
        /// of the existence check; the counteragent variant below uses the same default.
        /// </summary>
        bool ExistsByNumbers(ISession session, Company company, string[] numbers, bool includeDeleted = false);
        bool ExistsByCounteragent(ISession session, Company company, ICertificateCounteragent counteragent, bool includeDeleted = false);
        /// <summary>
        /// The guest login info is optional and defaults to null, so activation can be requested
        /// without one; the activation time comes from the caller rather than from within the call.
        /// </summary>
        Certificate ActivateCertificate(ISession session, Certificate certificate, DateTimeOffset whenActivated, SpecificLoginInfo guest = null);
        /// <summary>
        /// The block time, block type and free-text reason are all supplied by the caller, and the
        /// updated certificate is returned.
        /// </summary>
        Certificate BlockCertificate(ISession session, Certificate certificate, DateTimeOffset whenBlocked, CertificateBlockType blockType, string reason);
        IList<CertificateAndItsCompany> GetExpiredCertificates(ISession session);
        IList<CertificateAndItsCompany> GetCertificatesForStatusUpdate(ISession session);
        bool DeleteCertificate(ISession session, Certificate certificate);
        /// <summary>
        /// Returns an int count, and the nullable batchSize defaults to null when omitted;
        /// GetCertificateNumberConflicts below takes the same organization and network pair.
        /// </summary>
        int MigrateToNetwork(ISession session, Organization organization, Network network, int? batchSize = null);
        IList<string> GetCertificateNumberConflicts(ISession session, Organization organization, Network network);
        /// <summary>
        /// These three listings share the same pageNumber and pageSize pair and differ only in the
        /// filter: a login entry Guid within a company, a company id, or a series Guid within a
        /// company id.
        /// </summary>
        IList<Certificate> GetCertificatesByLoginEntryId(ISession session, ICompany company, Guid loginEntryId, int pageNumber, int pageSize);
        IList<Certificate> GetCertificatesByCompanyId(ISession session, short companyId, int pageNumber, int pageSize);
        IList<Certificate> GetCertificatesBySeriesId(ISession session, short companyId, Guid seriesId, int pageNumber, int pageSize);
        void BindCertificateToGuest(ISession session, Certificate certificate, SpecificLoginInfo specificLoginInfo);
        void UnbindCertificateFromCounteragent(ISession session, Certificate certificate);
        Certificate TryGetBySeriesAndNumber(ISession session, CertificateSeries series, string number);
    }
}
