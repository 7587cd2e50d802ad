/*
 * Bundles the loyalty outcome of a whole calculation: per-program results, combo categories and
 * activated coupons, plus two obsolete members kept beside their replacements.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "loyaltyResult")]
    public sealed class LoyaltyResult
    {
        [DataMember(Name = "programResults")]
        public LoyaltyProgramResult[] ProgramResults { get; set; }

        [DataMember(Name = "availableFreeProductCodes")]
        [Obsolete("Совместимость с RMS с версией < 5.0")]
        public string[] AvailableFreeProductCodes { get; set; }

        [DataMember(Name = "comboCategories", IsRequired = true)]
        [NotNull]
        public ComboCategory[] ComboCategories { get; set; }

        /// <summary>
        /// Nothing here links ActivatedCoupon to ActivatedCoupons; each is filled and serialized on
        /// its own.
        /// </summary>
        [DataMember(Name = "activatedCoupon")]
        [Obsolete("This property is obsolete. Use 'activatedCoupons' instead")]
        public Coupon ActivatedCoupon { get; set; }

        [DataMember(Name = "activatedCoupons")]
        public Coupon[] ActivatedCoupons { get; set; }
    }
}
