/*
 * Guest record whose contact fields and birthday carry EncryptedColumn(512), plus a category
 * bitmask. Each GuestCategory owns one bit. The Try methods add or clear that bit in
 * CategoriesMask only after GuestCategory.ValidateMask confirms the category mask has a single
 * bit, so CategoriesMask stays a union of category bits.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace Quarimex.Pos.Domain.BO {
    public class Guest : BaseSyncedRevisionEntity {
        /// <summary>
        /// Stamps the creation time from SystemTime.Now. WhenCreated has a protected setter, so
        /// only the entity and its subclasses can change it afterwards.
        /// </summary>
        public Guest() {
            this.WhenCreated = SystemTime.Now;
        }

        public virtual Guid? MainServerId { get; set; }
        [EncryptedColumn(512)]
        public virtual string Name { get; set; }
        [EncryptedColumn(512)]
        public virtual string LastName { get; set; }
        [EncryptedColumn(512)]
        public virtual string Phone { get; set; }
        [EncryptedColumn(512)]
        public virtual string Email { get; set; }
        public virtual string Comment { get; set; }
        [EncryptedColumn(512)]
        public virtual DateTime? Birthday { get; set; }
        public virtual DateTime? LastProcessedOrderDate { get; set; }
        public virtual DateTime? FirstOrderDate { get; set; }
        public virtual DateTime? RegisteredDate { get; set; }
        public virtual Sex Sex { get; set; }
        public virtual Guid? ReferrerId { get; set; }
        public virtual bool IsDeleted { get; set; }
        public virtual bool IsDirty { get; set; }
        protected virtual DateTime WhenCreated { get; set; }

	    /// <summary>
	    /// Union of the single-bit masks of every category the guest belongs to, e.g. categories
	    /// with bits 1 and 4 give 5.
	    /// </summary>
	    public virtual long CategoriesMask { get; set; }

		public virtual SourceOfChange RegistrationSource { get; set; }

		public override string ToString() {
            return $"{Name} ({Id}, {Phone}, {MainServerId})";
        }

        /// <summary>
        /// True when the two masks share any bit, so a category whose Mask is 0 never matches.
        /// </summary>
        public virtual bool IsInCategory(GuestCategory category)
        {
            return (category.Mask & CategoriesMask) != 0;
        }

        /// <summary>
        /// With a multi-bit mask this is true if the guest has any one of those bits, e.g. mask 6
        /// against CategoriesMask 4 gives true.
        /// </summary>
        public virtual bool IsInCategory(long mask)
        {
            return (mask & CategoriesMask) != 0;
        }

        /// <summary>
        /// Returns false for an empty mask or a bit already present, and throws ArgumentException
        /// for a multi-bit mask. Otherwise it ORs the bit in: CategoriesMask 1 plus category 4
        /// gives 5.
        /// </summary>
        public virtual bool TryAddCategoryToMask(GuestCategory category)
        {
            var categoryMask = category.Mask;
            if (categoryMask == 0)
            {
                return false;
            }
            GuestCategory.ValidateMask(categoryMask, true);
            if (IsInCategory(categoryMask))
            {
                return false;
            }
            CategoriesMask |= categoryMask;
            return true;
        }

        /// <summary>
        /// Mirrors TryAddCategoryToMask. It returns false for an empty or absent bit and throws on
        /// a multi-bit mask. Otherwise it clears the bit, e.g. 5 minus category 4 leaves 1.
        /// </summary>
        public virtual bool TryRemoveCategoryFromMask(GuestCategory category)
        {
            var categoryMask = category.Mask;
            if (categoryMask == 0)
            {
                return false;
            }
            GuestCategory.ValidateMask(categoryMask, true);
            if (!IsInCategory(categoryMask))
            {
                return false;
            }
            CategoriesMask &= ~categoryMask;
            return true;
        }
	}
}
