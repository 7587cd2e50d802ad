/*
 * Holds the settings that SchedulerHelper turns into one Quartz job and its trigger. The job key
 * and trigger key are both derived from one base name plus the group that each subclass supplies.
 */
using System;
using System.Collections.Generic;

namespace jalneLio.Base.Configuration.Quartz
{
    public abstract class JobTemplate
    {
        protected JobTemplate(
            Type jobType,
            string name,
            int refireCount,
            TimeSpan timeout,
            IDictionary<string, string> data)
        {
            JobType = jobType;
            PureName = name;
            // For a name of Backup, this gives JobName BackupJob and TriggerName BackupTrigger,
            // and each pairs with GroupName to form a Quartz key.
            JobName = name + "Job";
            TriggerName = name + "Trigger";
            // Copies the entries, so later changes to the caller's dictionary do not reach the
            // template.
            Data = new Dictionary<string, string>(data);
            RefireCount = refireCount;
            Timeout = timeout;
        }

        public Type JobType { get; }
        public string JobName { get; }
        public string PureName { get; }
        public string TriggerName { get; }
        public IDictionary<string, string> Data { get; }
        public int RefireCount { get; }
        public TimeSpan Timeout { get; }

        public abstract string GroupName { get; }
    }
}
