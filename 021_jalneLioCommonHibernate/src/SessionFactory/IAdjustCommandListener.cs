namespace jalneLio.Common.Hibernate.SessionFactory
{
    using System.Data;

    /// <summary>
    /// Adjusts command before execution.
    /// </summary>
    public interface IAdjustCommandListener
    {
        /// <summary>
        /// Adjusts command before execution.
        /// </summary>
        void OnAdjustCommand(IDbCommand command);
    }
}
