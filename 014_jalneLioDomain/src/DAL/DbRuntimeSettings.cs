/*
 * Exposes the Postgres index-forcing flag by reading DALs.SystemSetting again on every property
 * access.
 */
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DAL
{
    public sealed class DbRuntimeSettings : IDbRuntimeSettings
    {
        public bool ForceIndexUsageForPostgres => DALs.SystemSetting.ForceIndexUsageForPostgres;
    }
}
