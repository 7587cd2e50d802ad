/*
 * Maps job templates onto Quartz jobs and triggers. ScheduleJobByTemplate creates or updates one
 * durable job and one trigger per template. ClearOldJobAndTriggers removes entries in the
 * IntervalGroup and CronGroup groups that no template names. GetStuckJobKeys finds jobs whose
 * triggers stay Blocked while this scheduler is not executing them, and RescheduleJobByTemplate
 * deletes such a job and builds it again from its template. Most scheduler calls block on their
 * tasks through Result or Wait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Quartz;
using Quartz.Impl.Matchers;

using jalneLio.Common;
using jalneLio.Common.Logging;

namespace jalneLio.Base.Configuration.Quartz
{
    public static class SchedulerHelper
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(SchedulerHelper), "Jobs");

        /// <summary>
        ///     Looks like there is sleep time in running job state.
        /// </summary>
        private static readonly TimeSpan SleepTime = TimeSpan.FromMinutes(1);
        /// <summary>
        /// Data map key under which each job's RefireCount is stored. Job code that reads the value
        /// must use the same key.
        /// </summary>
        private const string RefireCountKey = "RefireCount";

        /// <summary>
        /// The GroupName values of CronJobTemplate and IntervalJobTemplate. Cleanup never touches
        /// jobs or triggers in other groups.
        /// </summary>
        private static readonly HashSet<string> ConfigGroups = new HashSet<string>
        {
            "IntervalGroup",
            "CronGroup"
        };

        /// <remarks>Usage warning: see https://www.quartz-scheduler.net/documentation/faq.html#this-scheduler-concurrently-executes-disallowconcurrentexecution-jobs </remarks>
        public static void RescheduleJobByTemplate(IScheduler scheduler, JobKey jobKey, IList<JobTemplate> templates)
        {
            // DeleteJob also removes the job's triggers, so the template is scheduled from scratch
            // below. If no template matches, the job stays deleted.
            Log.InfoFormat("Trying delete stuck job with key = {0}...", jobKey);
            scheduler.DeleteJob(jobKey).Wait();
            Log.InfoFormat("Stuck job  with key = {0} has been deleted.", jobKey);

            // Matched on both name and group, because a JobKey carries both.
            JobTemplate jobTemplate = templates.FirstOrDefault(
                t => t.JobName == jobKey.Name && t.GroupName == jobKey.Group);

            if (jobTemplate == null)
            {
                Log.WarnFormat("Cannot find template for job with key = {0}.", jobKey);
                return;
            }

            ScheduleJobByTemplate(scheduler, jobTemplate).Wait();
        }

        /// <summary>
        /// A job counts as stuck only if every pass finds it. The first pass runs at once, and
        /// further passes run one SleepTime apart up to maxAmountOfAttempts, each intersecting with
        /// the keys found so far. Example with the default of 5: passes finding {A,B}, {A}, {A},
        /// {A}, {A} return A. The loop stops early as soon as the set is empty, and a value of 1 or
        /// less gives a single pass.
        /// </summary>
        public static IList<JobKey> GetStuckJobKeys(IScheduler scheduler, int maxAmountOfAttempts = 5)
        {
            var jobKeys = GetStuckJobKeysInternal(scheduler);

            for (int i = 2; jobKeys.Any() && i <= maxAmountOfAttempts; i++)
            {
                Log.InfoFormat("Sleep for {0}. Attempt {1}/{2}", SleepTime, i, maxAmountOfAttempts);
                Thread.Sleep(SleepTime);

                var newJobKeys = GetStuckJobKeysInternal(scheduler);

                jobKeys = jobKeys.Intersect(newJobKeys).ToList();
            }

            return jobKeys;
        }

        private static IList<JobKey> GetStuckJobKeysInternal(IScheduler scheduler)
        {
            var result = new List<JobKey>();

            // Drops jobs that this scheduler instance is executing right now. The executing list
            // is queried again for each key.
            IList<JobKey> jobKeysToPossibleDelete = scheduler.GetJobKeys(GroupMatcher<JobKey>.AnyGroup()).Result
                .Where(k => !scheduler.GetCurrentlyExecutingJobs().Result.Any(c => c.JobDetail.Key.Equals(k)))
                .ToList();


            foreach (JobKey jobKey in
                     jobKeysToPossibleDelete)
            {
                var triggerStates = scheduler.GetTriggersOfJob(jobKey)
                    .Result.Select(t => scheduler.GetTriggerState(t.Key).Result)
                    .ToArray();
                // https://www.quartz-scheduler.net/documentation/quartz-3.x/tutorial/more-about-jobs.html#job-state-and-concurrency

                if (triggerStates.Any(s => s == TriggerState.Blocked))
                {
                    result.Add(jobKey);
                }
            }

            Log.InfoFormat(
                "Amount of stuck jobs = {0}. Keys: {1}",
                result.Count,
                string.Join(", ", result));

            return result;
        }

        /// <summary>
        ///     It reconfigures only <see cref="CronJobTemplate.QuartzCronExpression"/> cron expression and settings
        ///     from <see cref="IntervalJobTemplate"/> type.
        ///     See https://www.quartz-scheduler.net/documentation/faq.html#changing-a-job-s-cron-schedule-on-the-fly
        /// </summary>
        /// <remarks>
        ///     If template was changed (and that's not a cron or interval type) - Exception will be thrown.
        /// </remarks>
        public static async Task ScheduleJobByTemplate(IScheduler scheduler, JobTemplate jobTemplate)
        {
            // A stored job detail is reused so its existing data map entries survive. Otherwise a
            // durable job is built, so it outlives the removal of its trigger, and it requests
            // recovery so it runs again after an interrupted execution.
            IJobDetail jobDetail = scheduler.GetJobDetail(new JobKey(jobTemplate.JobName, jobTemplate.GroupName)).Result
                                   ?? JobBuilder.Create(jobTemplate.JobType)
                                       .WithIdentity(jobTemplate.JobName, jobTemplate.GroupName)
                                       .RequestRecovery()
                                       .StoreDurably()
                                       .Build();

            // Template entries overwrite stored values with the same key. Keys the template no
            // longer has stay in the map.
            foreach (var kvp in jobTemplate.Data)
            {
                jobDetail.JobDataMap.Put(kvp.Key, kvp.Value);
            }

            jobDetail.JobDataMap.Put(RefireCountKey, jobTemplate.RefireCount);

            // replace: true writes the merged map over the stored job.
            await scheduler.AddJob(jobDetail, replace: true);

            // The trigger shares the job's group, so a cron trigger and an interval trigger with
            // the same name never collide.
            ITrigger existingTrigger = scheduler.GetTrigger(new TriggerKey(jobTemplate.TriggerName, jobTemplate.GroupName)).Result;

            if (existingTrigger == null)
            {
                TriggerBuilder triggerBuilder = TriggerBuilder.Create()
                    .WithIdentity(jobTemplate.TriggerName, jobTemplate.GroupName)
                    .ForJob(jobDetail);

                switch (jobTemplate)
                {
                   case CronJobTemplate cron:
                       // On a misfire, the trigger fires once immediately and then continues its
                       // cron schedule.
                       triggerBuilder.WithCronSchedule(
                           cron.QuartzCronExpression,
                           x => x.WithMisfireHandlingInstructionFireAndProceed());
                       break;
                   case IntervalJobTemplate interval:
                       triggerBuilder.WithSimpleSchedule(x => FillDefaultSimpleScheduleBuilder(x, interval.Interval, interval.RepeatCount));

                       break;
                   default:
                       throw new Exception("Unknown type of JobTemplate");

                }

                ITrigger newTrigger = triggerBuilder.Build();
                await scheduler.ScheduleJob(newTrigger);
            }
            else
            {
                ITrigger newTrigger;
                switch (jobTemplate)
                {
                    case CronJobTemplate cron:
                        // Equal expression strings leave the trigger untouched, so it keeps its
                        // state and next fire time.
                        if (cron.QuartzCronExpression == ((ICronTrigger) existingTrigger).CronExpressionString)
                        {
                            // Not need for reconfiguring.
                            return;
                        }

                        newTrigger = existingTrigger.GetTriggerBuilder()
                            .WithCronSchedule(
                                cron.QuartzCronExpression,
                                x => x.WithMisfireHandlingInstructionFireAndProceed())
                            .Build();

                        break;
                    case IntervalJobTemplate interval:
                        // The cast throws if the trigger stored under this key is not a simple
                        // trigger. ConfigureWithClearIfNeeded recovers from that by clearing the
                        // store.
                        ISimpleTrigger simpleTrigger = (ISimpleTrigger)existingTrigger;

                        if (JobSettingsMatch(interval, simpleTrigger))
                        {
                            // Not need for reconfiguring.
                            return;
                        }

                        // GetTriggerBuilder keeps the trigger's key, job and other settings, so
                        // only the schedule is replaced.
                        newTrigger = existingTrigger.GetTriggerBuilder()
                            .WithSimpleSchedule(x => FillDefaultSimpleScheduleBuilder(x, interval.Interval, interval.RepeatCount))
                            .Build();

                        break;
                    default:
                        throw new Exception("Unknown type of JobTemplate");

                }

                // looks like 'UnscheduleJob' clear runtime information about job (i.e. TriggerState)
                await scheduler.UnscheduleJob(existingTrigger.Key);

                // The job survives the unschedule above only because it was stored durably. A
                // non-durable job would be deleted together with its last trigger.
                await scheduler.ScheduleJob(newTrigger);
            }
        }

        /// <remarks>
        ///     It deletes jobs and triggers except from current scheduler list in case of restoring with job persisting into Database.
        /// </remarks>
        public static void ClearOldJobAndTriggers(IScheduler scheduler, IList<JobTemplate> jobTemplates)
        {
            // Keys of the jobs the templates want. Example: if CronGroup holds OldJob and
            // BackupJob and the only template is named Backup, only OldJob is deleted.
            var newJobKeys = new HashSet<JobKey>(jobTemplates.Select(t => new JobKey(t.JobName, t.GroupName)));

            // The keys are collected into a list before any deletion starts.
            foreach (var currentKey in ConfigGroups
                         .SelectMany(group => scheduler.GetJobKeys(GroupMatcher<JobKey>.GroupEquals(group)).Result)
                         .Where(existingKey => newJobKeys.All(newKey => !Equals(existingKey, newKey)))
                         .ToList())
            {
                scheduler.DeleteJob(currentKey).Wait();
            }

            // Triggers in the template groups that no template names are unscheduled here.
            // Triggers of jobs deleted above are already gone with them.
            var newTriggerKeys = new HashSet<TriggerKey>(jobTemplates.Select(t => new TriggerKey(t.TriggerName, t.GroupName)));

            foreach (var currentKey in ConfigGroups
                         .SelectMany(group => scheduler.GetTriggerKeys(GroupMatcher<TriggerKey>.GroupEquals(group)).Result)
                         .Where(existingKey => newTriggerKeys.All(newKey => !Equals(existingKey, newKey)))
                         .ToList())
            {
                scheduler.UnscheduleJob(currentKey).Wait();
            }
        }
        /// <summary>
        /// Example: interval 3600 with repeatCount 2 fires three times, an hour apart, because
        /// Quartz counts repeats after the first fire. A null repeatCount repeats forever. On a
        /// misfire, the trigger fires now and keeps its remaining count.
        /// </summary>
        private static void FillDefaultSimpleScheduleBuilder(SimpleScheduleBuilder inputBuilder, int interval, int? repeatCount)
        {
            SimpleScheduleBuilder builder = inputBuilder
                // WithIntervalInSeconds is trying (silently) to set up to int.MaxValue,
                // before was: DBForceBackupIsNeededJOB works every 64+ days
                .WithIntervalInSeconds(interval);

            builder = repeatCount != null
                ? builder.WithRepeatCount(repeatCount.Value)
                : builder.RepeatForever();

            builder.WithMisfireHandlingInstructionNowWithExistingCount();
        }

        /// <summary>
        /// A null RepeatCount is compared as -1, the count Quartz stores for RepeatForever.
        /// Example: Interval 300 with RepeatCount null matches a trigger with a 5-minute interval
        /// and count -1, so no rescheduling happens.
        /// </summary>
        private static bool JobSettingsMatch(IntervalJobTemplate intervalJobTemplate, ISimpleTrigger simpleTrigger)
        {
            return TimeSpan.FromSeconds(intervalJobTemplate.Interval) == simpleTrigger.RepeatInterval
                   && (intervalJobTemplate.RepeatCount ?? -1) == simpleTrigger.RepeatCount;
        }
    }
}
