/*
 * Carries the deletion mode and retry count for the guest deletion task. Validate rejects a
 * negative retry count. The run-time check needs a company id on the task and a user who is an
 * administrator or operator. The constructor assigns values without validating them.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.Guests;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class DeleteGuestsTaskParameters : ScheduledTaskParameters
    {
        public const int DefaultBatchSize = 1000;
        public const int DefaultAllowedFailsToKeepStage = 3;

        protected DeleteGuestsTaskParameters() : base()
        {
        }

        public DeleteGuestsTaskParameters(
            DeleteGuestsMode mode,
            int allowedFailsToKeepStage = DefaultAllowedFailsToKeepStage)
            : base()
        {
            Mode = mode;
            AllowedFailsToKeepStage = allowedFailsToKeepStage;
        }

        [DataMember(Name = "mode")]
        public DeleteGuestsMode Mode { get; protected set; }

        /// <summary>
        /// Allowed repeats attempts when run DELETE sql command.
        /// </summary>
        [DataMember(Name = "allowedFailsToKeepStage")]
        public int AllowedFailsToKeepStage { get; protected set; }

        public override void Validate()
        {
            if(AllowedFailsToKeepStage < 0)
            {
                throw new InvalidOperationException("AllowedFailsToKeepStage can't be less than zero.");
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            // The company id is checked before the role, so a task without one fails on that check
            // even for an administrator.
            if(task.CompanyId == null)
            {
                throw new ArgumentException("CompanyId should be defined.", nameof(task.CompanyId));
            }

            CheckIsAdminOrOperator(task.UserName, "Only administrators and operators can physically delete guests.");
        }
    }
}
