/*
 * Logically deletable magnetic card tied to a Guest. Track and Number are stored in encrypted
 * columns, and Track is marked not null.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace Quarimex.Pos.Domain.BO
{
    public class MagnetCard : BaseSyncedRevisionEntity, ILogicallyDeletable
    {
	    protected MagnetCard()
	    {
	    }

		/// <summary>
		/// Creates a new card. Id, deletion state and LastModifiedHash keep the base defaults.
		/// </summary>
		public MagnetCard(string track, string number, Guest guest)
        {
            Track = track;
            Number = number;
            Guest = guest;
        }

		/// <summary>
		/// Rebuilds a card with a known Id, deletion state and hash. The hash is taken from the
		/// lastModifiedHashMain argument.
		/// </summary>
		public MagnetCard(Guid id, string track, string number, Guest guest, bool isDeleted, int lastModifiedHashMain)
		{
			Id = id;
			Track = track;
			Number = number;
			Guest = guest;
			LastModifiedHash = lastModifiedHashMain;
			this.MarkDeleted(isDeleted);
		}
		
		public virtual Guest Guest { get; set; }
        
        [EncryptedColumn(512, NotNull = true)]
        public virtual string Track { get; set; }
        
        [EncryptedColumn(512)]
        public virtual string Number { get; set; }

        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }
    }
}
