namespace Quarimex.Pos.Domain.BO
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;
    using global::jalneLio.Common.Enums;

    /// <summary>
    /// Represents a wallets program.
    /// </summary>
    public class Program : BaseRevisionEntity
    {
        /// <summary>
        /// Gets or sets the name of the program.
        /// </summary>
        public virtual string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this program is active or not.
        /// </summary>
        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Notification type.
        /// </summary>
        public virtual WalletNotificationType WalletNotificationType { get; set; }

        /// <summary>
        /// Send pushes to gurests.
        /// </summary>
        public virtual bool IsSendPush { get; set; }

        /// <summary>
        /// Push endpointId.
        /// </summary>
        public virtual Guid? PushEndpointId { get; set; }

        /// <summary>
        /// Gets or sets the date from which the programm starts.
        /// </summary>
        public virtual DateTime ServiceFrom { get; set; }

        /// <summary>
        /// Gets or sets the date when programme ends.
        /// </summary>
        public virtual DateTime? ServiceTo { get; set; }

        /// <summary>
        /// Gets or sets the comment.
        /// </summary>
        public virtual string Comment { get; set; }

        /// <summary>
        /// Gets or sets the type of the program.
        /// </summary>
        public virtual ProgramType ProgramType { get; set; }

        /// <summary>
        /// Refill kind.
        /// </summary>
        public virtual RefillType RefillType { get; set; }

        /// <summary>
        /// Show in UI is the exchange rate needed.
        /// </summary>
        public virtual bool IsExchangeRateEnabled { get; set; }

        /// <summary>
        /// Template type.
        /// </summary>
        public virtual TemplateType TemplateType { get; set; }

        /// <summary>
        /// Holds the program revision, received by pos
        /// </summary>
        public virtual long ExternalRevision { get; set; }

        /// <summary>
        /// Provides a <see cref="string"/> representation of a program.
        /// </summary>
        /// <returns>Representation of a program.</returns>
        public override string ToString()
        {
            // For example, this returns "Name(active) [id]".
            return string.Format("{0}({1}) [{2}]", this.Name, this.IsActive ? "active" : "not active", this.Id);
        }
    }
}
