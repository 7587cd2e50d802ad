/*
 * Caches certificate transactions and, on each reindex, groups their creation dates by company. It
 * reports the ids of entities created before the caching start date as old.
 */
using jalneLio.Domain.BO.CertificateTransaction;
using System;
using System.Collections.Generic;
using System.Linq;
using Brarovo.Framework.Attributes;
using Brarovo.Framework.Attributes.JetBrains;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.DALV2;

namespace jalneLio.Domain.DAL
{
    public class CertificateTransactionDAL : ShortDAL<CachedCertificateTransaction, CertificateTransaction>
    {
        protected override void ReindexCustom()
        {
            base.ReindexCustom();

            // The dictionary is rebuilt from scratch after the base step. Each company key maps to
            // the CreatedOn of every cached entity with that CompanyId, duplicates kept, and a
            // company with no cached entities gets no key.
            this.EntityDatesByCompany = this.Cache.Values
                .GroupBy(e => e.CompanyId)
                .ToDictionary(g => g.Key, g => g.Select(e => e.CreatedOn).ToList());           
        }

        protected override IReadOnlyList<Guid> GetOldEntitiesIds() =>
            this.Cache.Values
                .Where(
                    x => x.CreatedOn < this.CachingStartDate)
                .Select(
                    x => x.Id)
                .ToList();

        internal CertificateTransactionDAL(
            ISessionManager sessionManager, 
            IPartialConsistencyManager<CertificateTransaction, CachedCertificateTransaction> consistencyManager) :
                base(sessionManager, jalneLio.Domain.DAL.Repositories.CertificateTransaction, consistencyManager)
        {
        }

        /// <summary>
        /// Reindex goes straight to ReindexCustom, so a reindex runs the base custom step and then
        /// rebuilds the date index.
        /// </summary>
        protected override void Reindex() => this.ReindexCustom();
    }
}
