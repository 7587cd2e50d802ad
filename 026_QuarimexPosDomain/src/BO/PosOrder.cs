/*
 * POS order with guest auth data, three order totals, line items, and discount, coupon and
 * certificate references. OrderItem rows repeat the three totals per item and add bonus and wallet
 * payment sums, a ParentId, an item type and combo ids. WeekdaysExtension tests whether a set of
 * day flags contains given days.
 */
using System;
using System.Collections.Generic;
using Quarimex.Pos.Domain.BO.Certificate;
using Quarimex.Pos.Domain.BO.Deliveries;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
    public class PosOrder : BaseSyncedRevisionEntity {
        /// <summary>
        /// Both collections start empty. ActivatedManualConditions has a protected setter, so
        /// callers add Guid entries to this set rather than replace it, and the HashSet ignores
        /// duplicates.
        /// </summary>
        public PosOrder() {
            this.ActivatedManualConditions = new HashSet<Guid>();
			Items = new List<OrderItem>();
        }

        public virtual Guid? GuestId { get; set; }
        public virtual AuthType AuthType { get; set; }
        public virtual string AuthCredential { get; set; }
        public virtual Delivery Delivery { get; set; }
        public virtual decimal SumAfterDiscount { get; set; }
        public virtual decimal Sum { get; set; }
        public virtual decimal SumAfterAllDiscounts { get; set; }
        public virtual IList<OrderItem> Items { get; set; }

        public virtual int Number { get; set; }
        public virtual DateTimeOffset OpenTime { get; set; }
        public virtual DateTimeOffset? CloseTime { get; set; }

        public virtual DiscountsMode DiscountsMode { get; set; }
        public virtual Guid? CouponId { get; set; }
        public virtual Guid? CertificateId { get; set; }
        public virtual HashSet<Guid> ActivatedManualConditions { get; protected set; }
        public virtual string PointOfSaleGroupName { get; set; }
        /// <summary>
        /// Held as one string rather than a collection of ids.
        /// </summary>
        public virtual string AppliedHoldMarketingCampaigns { get; set; }
        public virtual Guid? OrderTypeId { get; set; }
    }

    public static class WeekdaysExtension
    {
        /// <summary>
        /// True only when every bit of dayToCheck is also set in weekdays. Bits 1 and 4 checked
        /// against bit 1 give true, against bits 1 and 2 give false. A dayToCheck with no bits
        /// always gives true.
        /// </summary>
        public static bool IsDaySet(this Weekdays weekdays, Weekdays dayToCheck)
        {
            return (weekdays & dayToCheck) == dayToCheck;
        }
    }

    public class OrderItem {
        /// <summary>
        /// Tells regular product lines apart from compound components, modifiers and common
        /// modifiers.
        /// </summary>
        public enum OrderItemType {
            ProductItem,
            CompoundComponent,
            Modifier,
            CommonModifier
        }

        /// <summary>
        /// Служебное поле для NHibernate. Вручную проставляться не должно, полезной информации не несет.
        /// </summary>
        [Obsolete("Служебное поле для NHibernate. Вручную проставляться не должно, полезной информации не несет.")]
        protected virtual Guid CollectionId { get; set; }

        /// <summary>
        /// OrderItem declares its own Id and does not inherit one from an entity base class.
        /// </summary>
        public virtual Guid Id { get; set; }
        public virtual Guid ParentId { get; set; }
        public virtual string ProductCode { get; set; }
        public virtual string ProductName { get; set; }
        public virtual decimal Amount { get; set; }        
        public virtual decimal Sum { get; set; }
        public virtual decimal SumAfterDiscount { get; set; }
        public virtual decimal SumAfterAllDiscounts { get; set; }
        public virtual decimal SumPaidByBonuses { get; set; }
        public virtual decimal SumPaidByMoneyWallet { get; set; }
        public virtual string Comment { get; set; }
        public virtual DateTimeOffset? PrintTime { get; set; }
        public virtual string ProductCategory { get; set; }
        public virtual string Size { get; set; }
        public virtual OrderItemType ItemType { get; set; }
        public virtual Guid? ComboId { get; set; }
        public virtual Guid? ComboSourceId { get; set; }
        public virtual Guid? ComboGroupId { get; set; }
    }
}
