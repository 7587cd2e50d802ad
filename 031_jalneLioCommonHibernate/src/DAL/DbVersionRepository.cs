/*
 * Reads the single database-version row, creating one when it is absent, and tolerates a database
 * where the DBVersion table does not exist yet. TryGet checks for the table first: it uses
 * NHibernate schema metadata for the PostgreSQL and SQLite dialects and a SQL Server
 * system-catalog query otherwise. It returns null when the table is missing or empty, and
 * GetOrCreate builds on that.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using NHibernate.Criterion;
using NHibernate.Dialect;
using NHibernate.Tool.hbm2ddl;

namespace jalneLio.Common.Hibernate.DAL
{
    public class DbVersionRepository : IDbVersionRepository {
        public DBVersion GetOrCreate(ISession session) {
            var dbVersion = TryGet(session);

            if (dbVersion == null) {
                dbVersion = new DBVersion();
                // Save attaches the new entity to the session; it is written when the caller
                // flushes or commits.
                session.Save(dbVersion);
            }

            return dbVersion;
        }
        
        public DBVersion TryGet(ISession session)
        {
            bool tableExists;

            var dialect = session.GetDialect();
            // The is test also matches dialects derived from these classes.
            if(dialect is PostgreSQL83Dialect || dialect is SQLiteDialect)
            {
                var tableMetadata = new DatabaseMetadata(session.Connection, dialect).GetTableMetadata(nameof(DBVersion), null, null, false);
                tableExists = tableMetadata != null;
            }

            else
            {
                tableExists = session.CreateSQLQuery("SELECT 1 FROM dbo.sysobjects WHERE id = OBJECT_ID(:name)")
                    .SetString("name", nameof(DBVersion))
                    .UniqueResult<int>() != 0;
            }
            
            if (!tableExists)
            {
                return null;
            }

            var result = session.CreateCriteria<DBVersion>()
                .SetMaxResults(1)
                .List<DBVersion>();

            // SetMaxResults(1) takes the first row in whatever order the database returns.
            return result?.Count > 0 ? result[0] : null;
        }
    }

}
