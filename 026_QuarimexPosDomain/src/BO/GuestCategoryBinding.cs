/*
 * Logically deletable link between one Guest and one GuestCategory.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO
{
    public class GuestCategoryBinding : BaseEntity, ILogicallyDeletable
    {
        protected GuestCategoryBinding()
        {
        }

        /// <summary>
        /// The public constructor throws ArgumentNullException if either argument is null. The
        /// public setters accept any value afterwards.
        /// </summary>
        public GuestCategoryBinding(
			Guest guest, 
			GuestCategory guestCategory)
        {
            Guest = guest ?? throw new ArgumentNullException(nameof(guest));
            GuestCategory = guestCategory ?? throw new ArgumentNullException(nameof(guestCategory));
        }

        public virtual Guest Guest { get; set; }
		public virtual GuestCategory GuestCategory { get; set; }
	    public virtual bool IsDeleted { get; set; }
	    public virtual DateTime? WhenDeleted { get; set; }
	}
}
