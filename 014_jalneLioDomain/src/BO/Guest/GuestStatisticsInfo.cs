/*
 * Records per-guest order statistics keyed by LoginEntryId: when the first order and the last
 * processed order happened, a 64-bit CategoriesMask, and the source the guest registered through.
 * Like the other revisioned guest records, it also carries an Id and a Revision alongside this
 * data.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Guest
{
    public class GuestStatisticsInfo: IRevision, IMainToPosSyncedEntity
    {
        public GuestStatisticsInfo()
        {
        }

        /// <summary>
        /// Sets only the statistics fields, so Id stays Guid.Empty and Revision stays 0 until
        /// assigned separately; either date may be passed as null.
        /// </summary>
        public GuestStatisticsInfo(Guid loginEntryId, DateTime? lastProcessedOrderDate, DateTime? firstOrderDate,
            long categoriesMask, SourceOfChange registrationSource)
        {
            LoginEntryId = loginEntryId;
            LastProcessedOrderDate = lastProcessedOrderDate;
            FirstOrderDate = firstOrderDate;
            CategoriesMask = categoriesMask;
            RegistrationSource = registrationSource;
        }


        /// <summary>
        /// Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// LoginEntryId
        /// </summary>
        public Guid LoginEntryId { get; set; }

        /// <summary>
        /// Revision
        /// </summary>
        public long Revision { get; set; }

        /// <summary>
        /// LastProcessedOrderDate
        /// </summary>
        public DateTime? LastProcessedOrderDate { get; set; }

        /// <summary>
        /// FirstOrderDate
        /// </summary>
        public DateTime? FirstOrderDate { get; set; }

        /// <summary>
        /// Categories
        /// </summary>
        public long CategoriesMask { get; set; }

        /// <summary>
        /// RegistrationSource
        /// </summary>
        public SourceOfChange RegistrationSource { get; set; }
    }
}
