/*
 * Tracks the state of one run of a scheduled task. The run's deadline and the task's progress,
 * stage, result and serialized statistics are copied in at construction. All mutable run state
 * lives in one ScheduledTaskExecutionInfoState object. Stage methods update both the overall
 * values and a per-stage ScheduledTaskStageResult, and CanExecute decides whether work may
 * continue. BeginSnapshot keeps the current state aside and continues on a deep copy.
 * RollbackSnapshot later restores the kept state, while ApplySnapshot discards it. A deadline
 * timer and the caller's token are linked into one cancellation token.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using jalneLio.Common;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Common.Logging;
using jalneLio.Domain.BO.ScheduledTask;
using jalneLio.Service.Contracts;
using jalneLio.Service.Contracts.Data.ScheduledTask;

using Newtonsoft.Json;

using Brarovo.Framework.Common;


namespace jalneLio.Domain.DAL
{
    public sealed class ScheduledTaskExecutionInfo
    {
        /// <summary>
        /// Non-null only between BeginSnapshot and the next ApplySnapshot or RollbackSnapshot.
        /// </summary>
        private ScheduledTaskExecutionInfoState previousSnapshot;

        /// <summary>
        /// Every mutable property reads and writes through this object, so replacing it during
        /// rollback swaps all of them at once.
        /// </summary>
        private ScheduledTaskExecutionInfoState currentSnapshot = new ScheduledTaskExecutionInfoState();

        public ScheduledTaskExecutionInfo(
            ScheduledTask task,
            DateTimeOffset mustFinishBefore,
            EntityIdBasedLogger<Guid?> logger,
            CancellationToken cancellationToken)
        {
            // Status starts at None, so CanExecute is initially true if time remains. Assigning
            // JsonStatistics fills Statistics inside the current snapshot.
            this.BatchSize = task.BatchSize;
            this.MustFinishBefore = mustFinishBefore;
            this.Logger = logger;
            this.PreviousFailsCount = task.FailsCount;
            this.Progress = task.Progress;
            this.Stage = task.Stage;
            this.Result = task.Result;
            this.Status = ScheduledTaskExecutionStatus.None;
            this.TaskType = task.TaskType;
            this.TaskId = task.Id;
            this.JsonStatistics = task.JsonStatistics;

            // The timer source is set to fire after the time left until mustFinishBefore, as
            // adjusted by GetSafeCancellationTokenTimeout. The linked token then cancels when that
            // timer fires, when Cancel is called, or when the caller's token cancels.
            this.CancellationTokenSource =
                new CancellationTokenSource(
                    CancellationTokenUtils.GetSafeCancellationTokenTimeout(mustFinishBefore - SystemTime.NowOffset));

            this.CancellationToken =
                CancellationTokenSource.CreateLinkedTokenSource(
                    this.CancellationTokenSource.Token,
                    cancellationToken).Token;
        }

        public int TaskId { get; }

        [JsonIgnore]
        public EntityIdBasedLogger<Guid?> Logger { get; }

        public int Progress
        {
            get => this.currentSnapshot.Progress;
            private set => this.currentSnapshot.Progress = value;
        }

        public string Stage
        {
            get => this.currentSnapshot.Stage;
            private set => this.currentSnapshot.Stage = value;
        }

        /// <summary>
        /// Completed also counts as success, although CanExecute treats only None and Success as
        /// runnable.
        /// </summary>
        public bool Success =>
            this.Status == ScheduledTaskExecutionStatus.Success || this.Status == ScheduledTaskExecutionStatus.Completed;

        public bool MustResetFailsCount
        {
            get => this.currentSnapshot.MustResetFailsCount;
            private set => this.currentSnapshot.MustResetFailsCount = value;
        }

        public bool StageCompleted
        {
            get => this.currentSnapshot.StageCompleted;
            set => this.currentSnapshot.StageCompleted = value;
        }

        public bool Fail => this.Status == ScheduledTaskExecutionStatus.Failed;

        public ScheduledTaskExecutionStatus Status
        {
            get => this.currentSnapshot.Status;
            private set => this.currentSnapshot.Status = value;
        }

        public int PreviousFailsCount
        {
            get => this.currentSnapshot.PreviousFailsCount;
            private set => this.currentSnapshot.PreviousFailsCount = value;
        }

        public string ErrorMessage
        {
            get => this.currentSnapshot.ErrorMessage;
            private set => this.currentSnapshot.ErrorMessage = value;
        }

        public DateTimeOffset MustFinishBefore { get; }

        /// <summary>
        /// Checks the clock and the linked token separately, so it turns true at the deadline even
        /// before the timer callback runs.
        /// </summary>
        public bool IsTimeExpired => SystemTime.NowOffset >= this.MustFinishBefore || this.CancellationToken.IsCancellationRequested;

        public int BatchSize { get; }

        public object Result
        {
            get => this.currentSnapshot.Result;
            private set => this.currentSnapshot.Result = value;
        }

        /// <summary>
        /// For serialization.
        /// </summary>
        public string JsonStatistics
        {
            // Only the stage results are serialized, since each already carries its stage as the
            // dictionary key. An empty dictionary yields null, and a null input or a null parse
            // result produces an empty dictionary.
            get => this.Statistics.Any()
                       ? this.Statistics.Select(x => x.Value).ToList().ToJson()
                       : null;
            private set
            {
                this.Statistics = value
                                      ?.FromJsonOrDefault<ScheduledTaskStageResult[]>()
                                      ?.ToDictionary(k => k.Stage, v => v) // Throws an exception if there are duplicates.
                                  ?? new Dictionary<string, ScheduledTaskStageResult>();
            }
        }

        /// <summary>
        /// Returns the set of the current snapshot, so a reference taken before BeginSnapshot or
        /// RollbackSnapshot points at a set that is no longer current.
        /// </summary>
        public HashSet<TaskDataDto> TaskDataToUpdate => this.currentSnapshot.TaskDataToUpdate;

        public ScheduledTaskType TaskType { get; }

        public CancellationToken CancellationToken { get; }

        private CancellationTokenSource CancellationTokenSource { get; }

        public bool ForbidExecution { get; private set; }

        internal Dictionary<string, ScheduledTaskStageResult> Statistics
        {
            get => this.currentSnapshot.Statistics;
            private set => this.currentSnapshot.Statistics = value;
        }

        /// <summary>
        /// For reference types, a null Result yields a new T from its parameterless constructor;
        /// for example, GetResult&lt;List&lt;int&gt;&gt;() returns an empty list. For value types,
        /// a null Result yields default, so GetResult&lt;int&gt;() returns 0, while
        /// GetResult&lt;int?&gt;() throws the NullReferenceException below. A Result of another
        /// type fails the cast.
        /// </summary>
        public T GetResult<T>()
        {
            T result;

            if (!typeof(T).IsValueType)
            {
                var value = (T)this.Result;
                result = value != null ? value : (T)Activator.CreateInstance(typeof(T));
            }
            else
            {
                result = this.Result != null ? (T)this.Result : default(T);
            }

            if (result == null) throw new NullReferenceException("Result value shouldn't be null.");

            return result;
        }

        public void SetResult(object result) => this.Result = result;

        /// <summary>
        /// Only None and Success are runnable, so Failed, Aborted and Completed all stop further
        /// work, as do Cancel(true), any cancellation, or reaching the deadline.
        /// </summary>
        public bool CanExecute =>
            (this.Status == ScheduledTaskExecutionStatus.Success || this.Status == ScheduledTaskExecutionStatus.None) &&
            !this.ForbidExecution &&
            !this.CancellationToken.IsCancellationRequested &&
            SystemTime.NowOffset < this.MustFinishBefore;

        /// <summary>
        /// Has snapshot or not (is it necessary to roll back to).
        /// </summary>
        public bool HasSnapshot => this.previousSnapshot != null;

        /// <summary>
        /// true if snapshot was rolled back to.
        /// </summary>
        public bool IsRolledBack { get; private set; }

        /// <summary>
        /// Stage in which rollback state was triggered.
        /// </summary>
        public string RollBackStage { get; set; }

        /// <summary>
        /// An initial snapshot stage is the stage the task was set to after last rollback 
        /// and new execution after rollback (the task becomes a new snapshot). 
        /// It will be null if the task has not been rolled back since restart 
        /// (the task has been executed since restart).
        /// </summary>
        public string InitialSnapshotStage { get; private set; }

        /// <summary>
        /// Creates the stage's statistics entry the first time the stage is seen and starts a new
        /// iteration on every call, even when the stage is unchanged. InitialSnapshotStage is
        /// recorded only while null, which means after construction or after BeginSnapshot. On a
        /// real change, overall Progress is reloaded from that stage's own count and StageCompleted
        /// is cleared.
        /// </summary>
        public void UpdateStageAndStartIteration(string newStage)
        {
            var stageResult = this.Statistics.GetOrAdd(newStage, () => new ScheduledTaskStageResult(newStage));

            stageResult.StartIteration();

            this.InitialSnapshotStage ??= newStage;

            if (this.Stage == newStage) return;

            this.Logger.Debug(
                $"{this.Stage} ({this.ToString()}) changed to \"{newStage}\".",
                nameof(this.UpdateStageAndStartIteration));

            this.Stage = newStage;
            this.Progress = stageResult.Progress;
            this.StageCompleted = false;
        }

        /// <summary>
        /// Adds to overall progress first. The stage update uses the indexer, so a non-null Stage
        /// must already have a statistics entry, normally created by UpdateStageAndStartIteration.
        /// </summary>
        public void ReportProgress(int entitiesCount)
        {
            this.Progress += entitiesCount;

            if (this.Stage == null) return;

            this.Statistics[this.Stage].ReportProgress(entitiesCount);
        }

        public void ReportProgress<T>(int entitiesCount, T result)
        {
            this.ReportProgress(entitiesCount);
            this.SetResult(result);
        }

        /// <summary>
        /// Clears only overall progress; the per-stage counts in Statistics keep their values.
        /// </summary>
        public void ResetProgress() => this.Progress = 0;

        /// <summary>
        /// Also marks the fails count for reset. Like ReportProgress, it needs a statistics entry
        /// for a non-null Stage.
        /// </summary>
        public void SetSuccess(bool setStageIsCompleted = false)
        {
            this.Status = ScheduledTaskExecutionStatus.Success;
            this.MustResetFailsCount = true;

            if (setStageIsCompleted)
            {
                this.StageCompleted = true;
            }

            if (this.Stage == null) return;

            this.Statistics[this.Stage].SetSuccessfulIteration();
        }

        public void SetTaskCompleted()
        {
            this.Status = ScheduledTaskExecutionStatus.Completed;
            this.Logger.Debug($"Stage '{this.Stage}' completed.", nameof(this.SetTaskCompleted));
        }


        /// <summary>
        /// Aborted is neither Success nor Fail, and it makes CanExecute false.
        /// </summary>
        public void SetTaskAborted(string message)
        {
            this.Status = ScheduledTaskExecutionStatus.Aborted;
            this.ErrorMessage = message;
        }

        /// <summary>
        /// A null message keeps any earlier ErrorMessage. A non-empty failedStage replaces Stage
        /// and gets an entry created if needed. Otherwise the current stage is recorded only if it
        /// already has an entry, so unlike SetSuccess this path does not throw on a missing one.
        /// </summary>
        public void SetFailed(string message = null, string failedStage = null)
        {
            this.Status = ScheduledTaskExecutionStatus.Failed;

            if (message != null)
            {
                this.ErrorMessage = message;
            }

            if (this.Stage == null && string.IsNullOrEmpty(failedStage)) return;

            ScheduledTaskStageResult stageResult = null;

            if (!string.IsNullOrEmpty(failedStage))
            {
                this.Stage = failedStage;
                stageResult = this.Statistics.GetOrAdd(failedStage, () => new ScheduledTaskStageResult(failedStage));
            }
            else if (this.Stage != null && this.Statistics.ContainsKey(this.Stage))
            {
                stageResult = this.Statistics[this.Stage];
            }

            stageResult?.SetFailedIteration(message);
        }

        /// <summary>
        /// The set uses TaskDataDto equality, so adding the same id, result and info twice keeps
        /// one entry, while the same id with a different result keeps both.
        /// </summary>
        public void AddTaskDataToUpdate(
            long taskDataId,
            ScheduledTaskDataProcessingResult processingResult,
            string info = null) =>
            this.TaskDataToUpdate.Add(new TaskDataDto(taskDataId, processingResult, info));

        public override string ToString() =>
            $"Execution info: status: {this.Status}, canExecute: {this.CanExecute}, stage: \"{this.Stage}\", progress: {this.Progress}, mustFinishBefore: {this.MustFinishBefore:s}";

        #region Rollback

        /// <summary>
        /// Only one pending snapshot is allowed. The current state object becomes the saved one,
        /// and work continues on its copy.
        /// </summary>
        public void BeginSnapshot()
        {
            if (this.HasSnapshot)
                throw new InvalidOperationException(
                    "Snapshot already exists apply or rollback it");

            this.IsRolledBack = false;
            this.previousSnapshot = this.currentSnapshot;
            this.currentSnapshot = this.previousSnapshot.MakeCopy();
            this.InitialSnapshotStage = null;
        }

        /// <summary>
        /// Does nothing without a pending snapshot. Otherwise it records the stage reached, then
        /// restores the saved object, so progress, statistics, task data and result assignments
        /// made since BeginSnapshot are dropped. IsRolledBack stays true until the next
        /// BeginSnapshot.
        /// </summary>
        public void RollbackSnapshot()
        {
            if (!this.HasSnapshot) return;

            this.RollBackStage = this.Stage;
            this.currentSnapshot = this.previousSnapshot;
            this.previousSnapshot = null;
            this.IsRolledBack = true;
        }

        /// <summary>
        /// Keeps the current state and drops the saved one, which makes later rollback a no-op.
        /// </summary>
        public void ApplySnapshot()
        {
            // Restarting a task may cause the loss of the current snapshot 
            // and there would be nothing to apply.
            if (!this.HasSnapshot || this.IsRolledBack) return;

            this.previousSnapshot = null;
            this.RollBackStage = null;
        }

        // Cancels the task and aborts the task execution. 
        // Have to duplicate this here so that it could be used outside of a stage iteration.
        public void Cancel(bool forbidExecution = false)
        {
            // Cancelling the timer source also cancels the linked CancellationToken.
            // ForbidExecution is never cleared afterwards.
            this.CancellationTokenSource.Cancel();

            if (forbidExecution)
            {
                this.ForbidExecution = true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Plain holder of one snapshot of run state, copied by MakeCopy for rollback.
    /// </summary>
    public class ScheduledTaskExecutionInfoState
    {
        public int Progress { get; set; }

        public string Stage { get; set; }

        public bool MustResetFailsCount { get; internal set; }

        public bool StageCompleted { get; set; }

        public ScheduledTaskExecutionStatus Status { get; internal set; }

        public int PreviousFailsCount { get; set; }

        public string ErrorMessage { get; set; }

        public HashSet<TaskDataDto> TaskDataToUpdate { get; } = new HashSet<TaskDataDto>();

        internal Dictionary<string, ScheduledTaskStageResult> Statistics { get; set; } =
            new Dictionary<string, ScheduledTaskStageResult>();

        public object Result { get; internal set; }

        /// <summary>
        /// Scalars are copied by value. Statistics and TaskDataToUpdate are rebuilt from element
        /// copies, so later edits to the copy leave the original intact. Result is the same object
        /// reference, so in-place changes to a mutable result are shared by both snapshots; only a
        /// new SetResult is undone by rollback.
        /// </summary>
        public ScheduledTaskExecutionInfoState MakeCopy()
        {
            var copy = new ScheduledTaskExecutionInfoState
            {
                Stage = this.Stage,
                Progress = this.Progress,
                StageCompleted = this.StageCompleted,
                Status = this.Status,
                PreviousFailsCount = this.PreviousFailsCount,
                ErrorMessage = this.ErrorMessage,
                MustResetFailsCount = this.MustResetFailsCount,
                Result = this.Result,
            };

            this.MakeStatisticsCopy(copy);
            this.MakeTaskDataToUpdateCopy(copy);

            return copy;
        }

        private void MakeStatisticsCopy(ScheduledTaskExecutionInfoState copy)
        {
            copy.Statistics = new Dictionary<string, ScheduledTaskStageResult>();

            foreach (var statistic in this.Statistics)
            {
                copy.Statistics[statistic.Key] = statistic.Value.MakeCopy();
            }
        }

        private void MakeTaskDataToUpdateCopy(ScheduledTaskExecutionInfoState copy)
        {
            foreach (var dto in this.TaskDataToUpdate)
            {
                copy.TaskDataToUpdate.Add(dto.MakeCopy());
            }
        }
    }
}
