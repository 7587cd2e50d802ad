/*
 * Immutable settings read by FullSqlLogger: whether to log at all, the organisation Id to tag each
 * entry with, whether selects are included, and which of two logs receives the output.
 */
using System;

namespace jalneLio.Common.Hibernate.SqlLogging
{
    public class FullSqlLoggerContext
    {
        public FullSqlLoggerContext(
            bool enabled,
            Guid organizationId,
            bool logEverything,
            bool logInCommonLog)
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
