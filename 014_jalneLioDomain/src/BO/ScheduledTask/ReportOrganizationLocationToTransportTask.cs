/*
 * Task that runs under a system session with fixed retry settings, passing a single CRM id and an
 * optional list of CRM ids to its parameters.
 */
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.BO.ScheduledTask
{
    public class ReportOrganizationLocationToTransportTask : ScheduledTask<ReportOrganizationLocationToTransportTaskParameters>
    {
        #region Fields

        #endregion

        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД. 
        /// </summary>
        protected ReportOrganizationLocationToTransportTask()
        {
        }
        
        /// <summary>
        /// Fixes priority 10, batch size 1, up to 30 failures and 300_000 ms (five minutes) between
        /// retries. Both crmId and crmIds are stored as given;
        /// ReportOrganizationLocationToTransportTaskParameters.TryGetNotEmptyCrmIds later prefers
        /// the list when it has elements.
        /// </summary>
        public ReportOrganizationLocationToTransportTask(string user,
            short companyId,
            System.Guid organizationOrNetworkId,
            string crmId,
            string description = null,
            string[] crmIds = null)
            : base(
                user: user,
                sessionType: SessionType.System,
                parameters: new ReportOrganizationLocationToTransportTaskParameters
                {
                    CrmId = crmId,
                    CrmIds = crmIds
                },
                priority: 10,
                batchSize: 1,
                maxFails: 30,
                delayAfterFail:300_000,
                companyId: companyId,
                organizationOrNetworkId: organizationOrNetworkId,
                description: description)
        {
        }

        #endregion

        #region ScheduledTask overriding

        public override ScheduledTaskType TaskType => ScheduledTaskType.ReportOrganizationLocationToTransportTask;

        #endregion
    }
}
