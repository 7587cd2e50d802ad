namespace Quarimex.Pos.Domain.BO
{
    using System;
    using System.Collections.Generic;

    using Iesi.Collections.Generic;

    using Quarimex.Pos.Domain.BO.Deliveries;

    using global::jalneLio.Common.Domain.BO.DB;


    /// <summary>
    /// This is a POS order with its items, discount sums, coupons, certificate and manual
    /// conditions.
    /// </summary>
    public class PosOrder : BaseSyncedRevisionEntity
    {
        /// <summary>
        /// Items and ActivatedManualConditions are created here, so a new order never has them
        /// null. CouponIds is not created and may be null.
        /// </summary>
        public PosOrder()
        {
            this.ActivatedManualConditions = new HashSet<Guid>();
            this.Items = new List<OrderItem>();
        }

        public virtual Guid? GuestId { get; set; }

        public virtual AuthType AuthType { get; set; }

        public virtual string AuthCredential { get; set; }

        public virtual Delivery Delivery { get; set; }

        /// <summary>
        /// An order counts as a delivery only when it has a linked Delivery entity.
        /// </summary>
        public virtual bool IsDelivery => this.Delivery != null;

        /// <summary>
        /// Gets or sets the sum of the order after one-by-one product-discount and cart-discounts.
        /// Discounts can be calculated in one-by-one and aggregated ways.
        /// </summary>
        public virtual decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Sum of order rub.coin
        /// </summary>
        public virtual decimal Sum { get; set; }

        /// <summary>
        /// Gets or sets the after application of all product-discounts and cart-discounts
        /// and enfolding the disposable and presents.
        /// </summary>
        public virtual decimal SumAfterAllDiscounts { get; set; }

        /// <summary>
        /// Gets order items list.
        /// </summary>
        public virtual IList<OrderItem> Items { get; set; }

        /// <summary>
        /// Order number.
        /// </summary>
        public virtual int Number { get; set; }

        /// <summary>
        /// Order open date.
        /// </summary>
        public virtual DateTimeOffset OpenTime { get; set; }

        /// <summary>
        /// Order close date.
        /// </summary>
        /// <remarks>Null if order is not closed.</remarks>
        public virtual DateTimeOffset? CloseTime { get; set; }

        /// <summary>
        /// Discount mode.
        /// </summary>
        /// <remarks>Allows to choose only one of the discounts - coupon or marketing campaign action</remarks>
        public virtual DiscountsMode DiscountsMode { get; set; }

        /// <summary>
        /// If not null order contains coupon.
        /// </summary>
        [Obsolete("This property is obsolete. Use CouponIds instead.")]
        public virtual Guid? CouponId { get; set; }

        /// <summary>
        /// LinkedHashSet keeps coupons unique and in the order they were added.
        /// </summary>
        public virtual LinkedHashSet<Guid> CouponIds { get; set; }

        /// <summary>
        /// If not null order contains certificate.
        /// </summary>
        public virtual Guid? CertificateId { get; set; }

        /// <summary>
        /// Gets or sets identifiers of manual marketing campaign conditions.
        /// </summary>
        public virtual HashSet<Guid> ActivatedManualConditions { get; protected set; }

        public virtual string PointOfSaleGroupName { get; set; }

        /// <summary>
        /// ID of <see cref="PointOfSaleGroup" /> - terminal group.
        /// </summary>
        public virtual Guid TerminalGroupId { get; set; }

        /// <summary>
        /// Serialized data on actions applied in hold mode
        /// </summary>
        public virtual string AppliedHoldMarketingCampaigns { get; set; }

        public virtual Guid? OrderTypeId { get; set; }
        
        public virtual string OrderTypeName { get; set; }

        public virtual bool IsReset { get; set; }

        public virtual bool IsSplitBill { get; set; }

        /// <summary>
        /// ID of price category, which was selected for order from pool of price categories (Organization.PriceCategoryPool).
        /// </summary>
        public virtual Guid? PriceCategoryId { get; set; }
    }
}
