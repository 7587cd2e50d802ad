/*
 * A guest's balance in one wallet, logically deletable. It keeps both the Wallet and Guest
 * references and their Ids.
 */
using jalneLio.Common.Domain.BO.DB;
using System;

namespace Quarimex.Pos.Domain.BO
{
    public class UserWallet : BaseSyncedRevisionEntity, ILogicallyDeletable
    {
		public virtual Guid WalletId { get; protected set; }

		public virtual Wallet Wallet { get; protected set; }

		public virtual Guid GuestId { get; protected set; }

		public virtual Guest Guest { get; protected set; }

		public virtual decimal RawBalance { get; set; }

		protected UserWallet()
        {
        }

        /// <summary>
        /// Creates a new entry with a fresh Guid Id and a zero balance.
        /// </summary>
        public UserWallet(Wallet wallet, Guest guest, bool isDeleted) : this(Guid.NewGuid(), wallet, guest, 0.0M, isDeleted)
        {
        }

        /// <summary>
        /// wallet and guest must be non-null, because their Ids are read here. WalletId and GuestId
        /// are copied at construction, and all four setters are protected.
        /// </summary>
        public UserWallet(Guid id, Wallet wallet, Guest guest, decimal balance, bool isDeleted)
        {
			Id = id;
            Wallet = wallet;
            WalletId = wallet.Id;
            Guest = guest;
	        GuestId = guest.Id;
            RawBalance = balance;
			this.MarkDeleted(isDeleted);
        }

        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }
    }
}
