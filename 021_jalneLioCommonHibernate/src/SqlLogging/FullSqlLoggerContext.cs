/*
 * Immutable per-thread settings for full SQL logging: the organization ID written into each
 * message, whether selects are logged, and whether the common log is used instead of the separate
 * one.
 */
using System;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    public class FullSqlLoggerContext
    {
        public FullSqlLoggerContext(bool enabled, Guid organizationId, bool logEverything, bool logInCommonLog)
        {
            Enabled = enabled;
            OrganizationId = organizationId;
            LogEverything = logEverything;
            LogInCommonLog = logInCommonLog;
        }

        public bool Enabled { get; }

        public Guid OrganizationId { get; }

        public bool LogEverything { get; }

        public bool LogInCommonLog { get; }
    }
}
