namespace jalneLio.Common.Hibernate.SessionFactory
{
    using System.Data;

    /// <summary>
    /// Just logs the SQL.
    /// </summary>
    public interface ISqlLogger
    {
        /// <summary>
        /// Just logs the SQL.
        /// </summary>
        void Log(IDbCommand cmd, SqlLoggingContext context);
    }
}
