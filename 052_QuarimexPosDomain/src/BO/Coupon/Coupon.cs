/*
 * Logically deletable coupon with a number, a series, an optional activation time and a reusable
 * flag. Only Series is limited to the constructor or subclasses; the number, activation time,
 * reusability and deletion fields are publicly settable.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Coupon
{
    public class Coupon : BaseEntity, ILogicallyDeletable
    {
         /// <summary>
         /// This protected parameterless constructor leaves Id, Number and Series unset.
         /// </summary>
         protected Coupon()
        {
        }

        public Coupon(Guid id, String number, CouponSeries series)
        {
            Id = id;
            Number = number;
            Series = series;
        }

        /// <summary>
        /// Номер купона
        /// </summary>
        public virtual String Number {get; set;}

        /// <summary>
        /// Серия купона
        /// </summary>
        public virtual CouponSeries Series { get; protected set; }

        /// <summary>
        /// Дата активации купона
        /// </summary>
        public virtual DateTime? WhenActivated { get; set; }

        /// <summary>
        /// Признак многоразового купона
        /// </summary>
        public virtual Boolean Reusable { get; set; }

        #region Implementation of ILogicallyDeletable

        public virtual Boolean IsDeleted { get; set; }

        public virtual DateTime? WhenDeleted { get; set; }

        #endregion
    }
}
