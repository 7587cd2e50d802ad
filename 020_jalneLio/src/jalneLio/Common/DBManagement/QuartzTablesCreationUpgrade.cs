/*
 * Rebuilds the Quartz scheduler tables through the Quartz session manager after the schema update:
 * it drops each listed table that exists, then runs the bundled creation script, and it also runs
 * on a fresh database.
 */
using daldeZa.Common.DBManagement.Properties;
using jalneLio.Common.Logging;

namespace jalneLio.Common.DBManagement
{
	public class QuartzTablesCreationUpgrade : AbstractUpgradeScript
	{
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(QuartzTablesCreationUpgrade));
	    /// <summary>
	    /// Trigger detail tables are listed before qrtz_triggers, which is listed before
	    /// qrtz_job_details. This follows the standard Quartz schema's foreign keys, so dependent
	    /// tables are dropped first.
	    /// </summary>
	    private readonly string[] quartzTables= new[] {
	        "qrtz_calendars",
	        "qrtz_fired_triggers",
            "qrtz_blob_triggers",
            "qrtz_cron_triggers",
            "qrtz_simple_triggers",
            "qrtz_simprop_triggers",
            "qrtz_triggers",
            "qrtz_job_details",
            "qrtz_paused_trigger_grps",
            "qrtz_locks",
            "qrtz_scheduler_state"
        };
	    public override string Code
	    {
	        get { return "QuartzTablesCreationUpgrade6"; }
	    }

	    protected override void UpgradeAfterSchemaUpdated()
        {
            log.Debug("Delete quartz tables...");
            foreach (var quartzTable in quartzTables)
	        {
                DropTableIfExists(QuartzSessionManager, quartzTable);
	        }
            log.Debug("Creating quartz tables...");
            // Runs only after every drop has finished, so the creation script finds none of the
            // listed tables left over.
            QuartzSessionManager.ExecuteNativeUpdate(Resources.CreateQuartzTables);
            log.Debug("Quartz tables created.");
        }

	    public override bool RunOnFreshDb {
	        get { return true; }
	    }

	}
}
