/*
 * Guest category that owns a single bit in a long mask. UpdateMask is the only public way to
 * change Mask, and it runs ValidateMask first, so a rejected mask throws and leaves the old value
 * in place.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
    public class GuestCategory : BaseEntity
    {
        protected GuestCategory()
        {
        }

        public GuestCategory(Guid id, string name) : base(id)
        {
			Name = name;
	    }

        public virtual bool IsActive { get; set; }
        public virtual bool IsDeleted { get; set; }

        public virtual string Name { get; set; }

        public virtual long Mask { get; protected set; }
        public virtual void UpdateMask(long newMask, bool checkNotEmpty)
        {
            ValidateMask(newMask, checkNotEmpty);
            Mask = newMask;
        }

        /// <summary>
        /// Zero passes unless checkNotEmpty is set. Any other value must be a power of two, because
        /// mask &amp; (mask - 1) clears the lowest set bit: 8 &amp; 7 is 0 and passes, while 6
        /// &amp; 5 is 4 and throws with the mask written in binary.
        /// </summary>
        static public void ValidateMask(long mask, bool checkNotEmpty)
        {
            if (mask == 0)
            {
                if (checkNotEmpty)
                {
                    throw new ArgumentException("Guest category mask can't be empty.", nameof(mask));
                }
                return;
            }

            if ((mask & (mask - 1)) != 0)
            {
                throw new ArgumentException("Guest category mask contains more than one valuable bit: " + Convert.ToString(mask, 2) + ".", nameof(mask));
            }
        }

        public virtual bool IsDefaultForNewGuests { get; set; }

        public override string ToString()
        {
            // When IsActive is false, appends "<not active>" directly after the parenthesised Id,
            // with no space.
            return $"{Name} ({Id}){(IsActive ? "" : "<not active>")}";
        }
    }
}
