/*
 * Synced, revisioned coupon series with a name, a creation time and a list of its coupons. Coupons
 * has a protected setter and neither constructor assigns it, so outside code can read the list but
 * cannot replace it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Coupon
{
    public class CouponSeries : BaseSyncedRevisionEntity
    {
        protected CouponSeries()
        {
        }

        public CouponSeries(Guid id, String name, DateTime whenCreated)
        {
            Id = id;
            Name = name;
            WhenCreated = whenCreated;
        }

        /// <summary>
        /// Название серии
        /// </summary>
        public virtual String Name { get; set; }

        /// <summary>
        /// Время создания серии
        /// </summary>
        public virtual DateTime WhenCreated { get; set; }

        /// <summary>
        /// Купоны в этой серии
        /// </summary>
        public virtual IList<Coupon> Coupons { get; protected set; }
    }
}
