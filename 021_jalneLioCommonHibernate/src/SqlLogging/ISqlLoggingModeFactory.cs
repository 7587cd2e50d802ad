/*
 * Sets, resets and lists SQL logging settings per organization or network id. The flags choose
 * full logging and writing into the common log.
 */
namespace jalneLio.Common.Hibernate.SqlLogging {
	using System;
    using global::jalneLio.Common.Domain.SqlLogging;

    public interface ISqlLoggingModeFactory {
		void Set(Guid orgOrNetId, bool logEverything, bool logInCommonLog);
		void Reset(Guid orgOrNetId);
		void ResetAll();
		Guid[] GetAllOrganizationIds();
	}
}
