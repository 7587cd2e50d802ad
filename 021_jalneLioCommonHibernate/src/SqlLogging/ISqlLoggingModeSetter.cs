/*
 * Applies and returns the SQL logging mode for an organization or network id.
 */
namespace jalneLio.Common.Hibernate.SqlLogging {
	using System;

    public interface ISqlLoggingModeSetter {
		SqlLoggingMode SetSqlLoggingMode(Guid orgOrNetId);
	}
}
