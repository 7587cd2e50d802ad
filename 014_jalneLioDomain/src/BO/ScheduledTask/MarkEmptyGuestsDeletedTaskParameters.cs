/*
 * Parameters naming one organization or network by Guid. Validate rejects an empty id, and
 * CheckRuntimeParameters requires the task's company to match the company resolved from that id,
 * then requires an administrator or support user.
 */
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;
using System;
using System.Runtime.Serialization;

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class MarkEmptyGuestsDeletedTaskParameters : ScheduledTaskParameters
    {
        #region Properties

        [DataMember]
        [NotNull]
        public Guid OrganizationOrNetworkId { get; protected set; }

        #endregion

        #region Construction

        protected MarkEmptyGuestsDeletedTaskParameters()
        {
        }

        public MarkEmptyGuestsDeletedTaskParameters([NotNull] Guid organizationOrNetworkId)
        {
            OrganizationOrNetworkId = organizationOrNetworkId;
        }

        #endregion

        #region Public

        public override void Validate()
        {
            if (OrganizationOrNetworkId == Guid.Empty)
            {
                throw new ArgumentException($"{nameof(OrganizationOrNetworkId)} can't be empty.", nameof(OrganizationOrNetworkId));
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            if (task.CompanyId == null)
            {
                throw new ArgumentNullException(nameof(task.CompanyId), $"{nameof(task.CompanyId)} should be defined.");
            }

            // Both sides are turned into int? so the two nullable ids can be compared. If the
            // lookup returns null, it differs from the task's non-null CompanyId and the task is
            // rejected.
            var companyId = (int?)task.CompanyId;
            var organizationOrNetworkCompanyId = (int?)DALs.Company.TryGetIdByOrganizationOrNetworkId(OrganizationOrNetworkId);
            if (companyId != organizationOrNetworkCompanyId)
            {
                throw new InvalidOperationException($"Task's companyId {task.CompanyId} doesn't correspond with task's OrganizationOrNetworkId '{OrganizationOrNetworkId}'");
            }

            // The permission check runs only after the company consistency check has passed.
            CheckIsAdminOrSupport(task.UserName, "Only admin or support can execute MarkEmptyGuestsDeletedTask.");
        }

        #endregion
    }
}
