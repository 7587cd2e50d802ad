namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a guest money bonus wallets.
    /// </summary>
    /// <remarks>
    /// Use <see cref="Wallet"/> to change balance.
    /// Must be mutable for nHibernate.
    /// </remarks>
    public class UserWallet : BaseSyncedRevisionEntity, ILogicallyDeletable
    {
        public virtual Guid WalletId { get; protected set; }

        /// <summary>
        /// Gets the wallet to which this binging belongs to.
        /// </summary>
        public virtual Wallet Wallet { get; protected set; }

        public virtual Guid GuestId { get; protected set; }

        /// <summary>
        /// Gets the guest to which this bind belongs to.
        /// </summary>
        public virtual Guest Guest { get; protected set; }

        /// <summary>
        /// Gets the balance of the wallet user.
        /// </summary>
        public virtual decimal RawBalance { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserWallet"/> class.
        /// Needed for nHibernate. Do not use.
        /// </summary>
        protected UserWallet()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserWallet"/> class.
        /// </summary>
        public UserWallet(Wallet wallet, Guest guest, bool isDeleted)
            : this(Guid.NewGuid(), wallet, guest, 0.0m, isDeleted)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UserWallet"/> class.
        /// </summary>
        /// <param name="id">Identifier for this instance.</param>
        /// <param name="wallet">Wallet.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="balance">Initial balance.</param>
        /// <param name="isDeleted">Specifies if the entity does not existed earlier and should be filtered.</param>
        public UserWallet(Guid id, Wallet wallet, Guest guest, decimal balance, bool isDeleted)
        {
            // The WalletId and GuestId foreign keys are copied from the entities. A null wallet or
            // guest therefore throws NullReferenceException.
            this.Id = id;
            this.Wallet = wallet;
            this.WalletId = wallet.Id;
            this.Guest = guest;
            this.GuestId = guest.Id;
            this.RawBalance = balance;
            // isDeleted true creates the entity as logically deleted, so filters treat it as never
            // having existed.
            this.MarkDeleted(isDeleted);
        }

        /// <summary>
        /// Gets or sets the wallet deletion flag.
        /// This flag can be set directly or in <see cref="EntitiesExtensions.MarkDeleted(ILogicallyDeletable, bool)"/>.
        /// </summary>
        public virtual bool IsDeleted { get; set; }

        /// <summary>
        /// Gets or sets the time of the wallet deletion.
        /// Considered to have been deleted if there is a value.
        /// This flag can be set directly or in <see cref="EntitiesExtensions.MarkDeleted(ILogicallyDeletable, bool)"/>.
        /// </summary>
        public virtual DateTime? WhenDeleted { get; set; }
    }
}
