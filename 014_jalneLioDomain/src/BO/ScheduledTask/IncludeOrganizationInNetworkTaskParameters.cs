/*
 * Holds the settings of a scheduled task that adds one organization to a network: the network and
 * organization ids, an email, and an optional CRM id and initiator user name, all serialized as
 * data members. Validate checks only the stored values: both ids must be non-empty and different,
 * and the email must not be blank. CheckRuntimeParameters needs the owning task and the data
 * layer. It requires an IncludeOrganizationInNetworkTask run by an administrator or support user.
 * It then checks that the task's company is not the network's own company, and that the cached
 * pattern organization for that company has the same Id and CrmId as these parameters.
 */
#region

using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;

#endregion

namespace jalneLio.Domain.BO.ScheduledTask
{
    [DataContract]
    public class IncludeOrganizationInNetworkTaskParameters : ScheduledTaskParameters
    {
        #region Constants

        public const int DefaultBatchSize = 100;

        public const ScheduledTaskPriority PriorityWithDependentTask = ScheduledTaskPriority.AboveNormal;

        public const ScheduledTaskPriority PriorityWithoutDependentTask = ScheduledTaskPriority.BelowHigh;

        public const ScheduledTaskComplexity DefaultComplexity = ScheduledTaskComplexity.High;

        #endregion

        #region Properties

        [DataMember]
        [NotNull]
        public Guid NetworkId { get; protected set; }

        [DataMember]
        [NotNull]
        public Guid OrganizationId { get; protected set; }

        [DataMember]
        [NotNull]
        public string Email { get; protected set; }

        /// <summary>
        /// Optional in serialized data, but CheckRuntimeParameters still compares it with the
        /// cached CrmId, so a null value only passes when the cached organization also has a null
        /// CrmId.
        /// </summary>
        [DataMember(IsRequired = false)]
        [CanBeNull]
        public string CrmId { get; protected set; }

        [DataMember(IsRequired = false)]
        [CanBeNull]
        public string InitiatorUserName { get; protected set; }

        #endregion

        #region Construction

        protected IncludeOrganizationInNetworkTaskParameters()
        {
        }

        /// <summary>
        /// Stores the values without checking them; the generic task constructor runs Validate
        /// afterwards, so bad input only fails when a task is built from these parameters.
        /// </summary>
        public IncludeOrganizationInNetworkTaskParameters([NotNull] Guid networkId, [NotNull] Guid organizationId, [NotNull] string email, [CanBeNull] string crmId = null, [CanBeNull] string initiatorUserName = null)
        {
            NetworkId = networkId;
            OrganizationId = organizationId;
            Email = email;
            CrmId = crmId;
            InitiatorUserName = initiatorUserName;
        }

        #endregion

        #region Public

        public override void Validate()
        {
            if (NetworkId == Guid.Empty)
                throw new ArgumentException("NetworkId can't be empty.", nameof(NetworkId));

            if (OrganizationId == Guid.Empty)
                throw new ArgumentException("OrganizationId can't be empty.", nameof(OrganizationId));

            // For example, the same non-empty Guid passed as both network and organization passes
            // the two emptiness checks above and fails here.
            if (NetworkId == OrganizationId)
                throw new ArgumentException("NetworkId and OrganizationId must be different.");

            // Null, empty and whitespace-only emails all throw.
            if (String.IsNullOrWhiteSpace(Email))
                throw new ArgumentException("Email can't be empty.", nameof(Email));
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            var includeOrganizationInNetworkTask = task as IncludeOrganizationInNetworkTask ??
                                                   throw new ArgumentException($"Expected task of type {nameof(IncludeOrganizationInNetworkTask)} but was {task.GetType().Name}.", nameof(task));

            CheckIsAdminOrSupport(includeOrganizationInNetworkTask.UserName, "Only support or administrators can include organization in network.");

            // CompanyId is nullable on the task; a task without it cannot be checked against the
            // caches and fails here.
            var companyId = includeOrganizationInNetworkTask.CompanyId ?? throw new ArgumentNullException(nameof(task.CompanyId));
            var networkCompanyId = DALs.Company.GetIdByOrganizationOrNetworkId(NetworkId);
            // For example, if the task's CompanyId is 12 and the network id also resolves to
            // company 12, the organization would join its own network, so the check rejects it.
            if (companyId == networkCompanyId)
            {
                throw new InvalidOperationException($"Organization CompanyId ({companyId}) in the task {includeOrganizationInNetworkTask.Id} is the same as network companyId ({networkCompanyId}).");
            }

            // The pattern organization cached for the task's company must be the one named by
            // OrganizationId; a mismatch means the task and its parameters point at different
            // organizations.
            var cachedOrganizationFromPatternCache = DALs.PatternOrganizationLink.GetPatternOrganizationOrDefaultByCompanyId(companyId);
            if (cachedOrganizationFromPatternCache.Id != OrganizationId)
            {
                throw new InvalidOperationException($"OrganizationId ({OrganizationId}) in the task {includeOrganizationInNetworkTask.Id} " +
                                                    $"differs from organization obtained from cache by companyId={companyId} {cachedOrganizationFromPatternCache}.");
            }

            // String inequality here is ordinal, so CRM ids that differ only in letter case also
            // fail.
            if (cachedOrganizationFromPatternCache.CrmId != CrmId)
            {
                throw new InvalidOperationException($"CrmId ({CrmId}) in the task {includeOrganizationInNetworkTask.Id} " +
                                                    $"differs from organization obtained from cache by companyId={companyId} {cachedOrganizationFromPatternCache}.");
            }
        }

        #endregion
    }
}
