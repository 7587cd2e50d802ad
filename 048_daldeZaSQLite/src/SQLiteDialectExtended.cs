using System.Data;
using NHibernate.Dialect;

namespace daldeZa.SQLite
{
    /// <summary>
    /// NHibernate dialect provider for SQLite.
    /// </summary>
    /// <remarks>
    /// Provides custome mapping for <see cref="DbType.DateTimeOffset"/>
    /// data type.
    /// </remarks>
    public class SQLiteDialectExtended : SQLiteDialect
    {
        protected override void RegisterColumnTypes()
        {
            base.RegisterColumnTypes();

            // Stores DbType.DateTimeOffset columns under the type name "DateTimeOffset", so schema
            // generation writes that name as the column type.
            RegisterColumnType(DbType.DateTimeOffset, "DateTimeOffset");
        }

        protected override void RegisterKeywords()
        {
            base.RegisterKeywords();

            // Registered as a keyword so the dialect treats "DateTimeOffset" as a reserved word
            // rather than an identifier.
            RegisterKeyword("DateTimeOffset");
        }
    }
}
