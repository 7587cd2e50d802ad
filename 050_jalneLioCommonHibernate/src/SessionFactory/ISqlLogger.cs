using System.Data;

namespace jalneLio.Common.Hibernate.SessionFactory
{
    /// <summary>
    /// Writes a SQL command to the log together with its logging context.
    /// </summary>
    public interface ISqlLogger
    {
        /// <summary>
        /// Залогировать SQL
        /// </summary>
        /// <param name="cmd"> Данные запроса </param>
        /// <param name="context"> Контекст запроса </param>
        void Log(IDbCommand cmd, SqlLoggingContext context);
    }
}
