/*
 * Defines the task that adds an organization to a network. The constructor copies the network and
 * organization ids, CRM id, notification address and initiator into the parameters. It names the
 * task after both sides and picks its priority from whether it waits on another task. The task's
 * HTML info appends these parameter values to the base info. Restoring is limited to
 * administrators or support, and only when the status and creation time allow it.
 */
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using jalneLio.Service.Contracts.Data.ScheduledTask;
using SessionType = jalneLio.Common.Enums.SessionType;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class IncludeOrganizationInNetworkTask : ScheduledTask<IncludeOrganizationInNetworkTaskParameters, IncludeOrganizationInNetworkExecResult>
    {
        protected IncludeOrganizationInNetworkTask() : base()
        {                   
        }

        /// <summary>
        /// The company name, company id and organization id of the task all come from the
        /// organization being included, not from the network.
        /// </summary>
        public IncludeOrganizationInNetworkTask(
            string user,
            Network network,
            IOrganization organization,
            string email,
            int waitLockTimeout,
            int? waitForTaskId = null,
            string externalId = null,
            string initiatorUserName = null) : 
            base(user,
                 SessionType.Admin,
                 new IncludeOrganizationInNetworkTaskParameters(
                     network.Id, 
                     organization.Id,
                     email,
                     organization.CrmId,
                     initiatorUserName),
                 organization.Name,
                 organization.CompanyId,
                 organization.Id,
                 EvalTaskPriority(waitForTaskId),
                 batchSize: 100,
                 maxFails: 30, 
                 delayAfterFail: 300000 /*300s*/, 
                 description: $"Include {organization.Name} to {network.Name}.",
                 waitLockTimeout: waitLockTimeout,
                 waitForTaskId: waitForTaskId,
                 complexity: ScheduledTaskComplexity.CloseOrganization,
                 notification: ScheduledTaskNotification.All,
                 email,
                 externalId: externalId)
        {            
        }

        public override ScheduledTaskType TaskType => ScheduledTaskType.IncludeOrganizationInNetwork;
        
        public override StringBuilder GetTaskInfoHtml(bool includeError = false)
        {
            var sb = base.GetTaskInfoHtml(includeError);
            
            // Any exception while reading or appending the parameters is swallowed. The caller
            // still gets the base info, possibly with only part of the extra lines.
            try
            {
                var taskParameters = TaskParameters;
                
                sb.AppendHtmlLine().Append("OrganizationId: ").AppendHtmlLine(taskParameters.OrganizationId)
                    .AppendHtmlLine().Append("CrmId: ").AppendHtmlLine(taskParameters.CrmId)
                    .AppendHtmlLine().Append("NetworkId: ").Append(taskParameters.NetworkId)
                    .AppendHtmlLine().Append("Initiator: ").Append(taskParameters.InitiatorUserName);
            }
            catch
            {
            }

            return sb;
        }

        public override bool CanBeRestored(bool isAdmin, bool isSupport)
            =>
                (isAdmin || isSupport) &&
                CanBeRestoredByStatus(Status) && CanBeRestoredByCreationTime(CreatedOn);

        /// <summary>
        /// Returns 7 when there is no task to wait for and 6 otherwise; for example, a
        /// waitForTaskId of 42 gives 6.
        /// </summary>
        private static byte EvalTaskPriority(int? waitForTaskId)
        {
            return waitForTaskId is null
                ? (byte)7 : (byte)6;
        }
    }
}
