/*
 * Pairs a guest's Id and LoginEntryId with an optional ReferrerId and a Revision number, under the
 * same revision and main-to-POS interfaces as the other guest records; a null ReferrerId means no
 * referrer.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Guest
{
    public class GuestReferrerForPos : IRevision, IMainToPosSyncedEntity
    {

        public GuestReferrerForPos()
        {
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
        /// ReferrerId
        /// </summary>
        public Guid? ReferrerId { get; set; }
    }
}
