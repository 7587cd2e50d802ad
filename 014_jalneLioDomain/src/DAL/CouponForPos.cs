/*
 * Coupon record with a number, deletion and reuse flags, the id of its series and an optional
 * activation time; revision data comes from BaseRevisionEntity.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public class CouponForPos : BaseRevisionEntity, IMainToPosSyncedEntity
    {
        public virtual string Number { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual bool Reusable { get; set; }
        public virtual Guid SeriesId { get; set; }
        public virtual DateTimeOffset? WhenActivated { get; set; }
    }
}
