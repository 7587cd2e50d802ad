namespace Quarimex.Pos.Domain.BO
{
    using global::jalneLio.Common.Domain.BO.DB;

    /// <summary>
    /// Represents a POS token credentials.
    /// </summary>
    public class PosTokenCredentials : BaseEntity
    {
        /// <summary>
        /// Gets or sets the salt for password.
        /// </summary>
        /// <value>The salt.</value>
        public virtual string Salt { get; set; }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>The password.</value>
        public virtual string Password { get; set; }
    }
}
