namespace Quarimex.Pos.Domain.BO
{
    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a money bonus wallet and its subscribers.
    /// </summary>
    public class Wallet : BaseSyncedRevisionEntity
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        public virtual bool IsActive { get; set; }

        /// <summary>
        /// Gets or sets custom bonus name.
        /// Custom name is used only if non-empty.
        /// Name for UI is resolved in Metadata.Dictionary.GetWalletName using this name and locales.
        /// </summary>
        public virtual string CustomBonusName { get; set; }

        /// <summary>
        /// Gets or sets a program.
        /// </summary>
        public virtual Program Program { get; set; }

        /// <summary>
        /// Provides a string representation.
        /// </summary>
        public override string ToString()
        {
            // This throws if Program is null.
            return string.Format("Id: ({0}), ProgramName: ({1})", this.Id, this.Program.Name); 
        }
    }
}
