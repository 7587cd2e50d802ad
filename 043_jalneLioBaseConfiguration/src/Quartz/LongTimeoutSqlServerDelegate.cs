/*
 * Replaces the command timeout on every database command that Quartz's SQL Server job store
 * prepares. The value comes from the QuartzCommandTimeoutSeconds setting, read through
 * ConfigHelper with the overridableAppSettings section. Quartz creates it by type name from the
 * driverDelegateType setting.
 */
using System;
using System.Collections.Specialized;
using System.Data.Common;

using Quartz.Impl.AdoJobStore;

using jalneLio.Common;

namespace jalneLio.Base.Configuration.Quartz
{
    /// <summary>
    ///     See 'quartz.jobStore.driverDelegateType' in 'QuartzSchedulerHost.cs' class
    /// </summary>
    internal class LongTimeoutSqlServerDelegate : SqlServerDelegate
    {
        private readonly int quartzCommandTimeoutSeconds;

        public LongTimeoutSqlServerDelegate()
        {
            // Read once when the delegate is constructed, so a changed setting only affects
            // delegates created later.
            quartzCommandTimeoutSeconds =
                Convert.ToInt32(
                    ConfigHelper.Instance.GetValue(
                        "QuartzCommandTimeoutSeconds",
                        System.Configuration.ConfigurationManager.GetSection("overridableAppSettings") as NameValueCollection));
        }

        public override DbCommand PrepareCommand(ConnectionAndTransactionHolder cth, string commandText)
        {
            var command = base.PrepareCommand(cth, commandText);
            // Overrides whatever timeout the base class set, for every statement the job store
            // runs.
            command.CommandTimeout = quartzCommandTimeoutSeconds;
            return command;
        }
    }
}
