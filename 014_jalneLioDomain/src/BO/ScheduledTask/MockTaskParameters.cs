/*
 * Parameters for a test task that control its behavior: an optional organization or network id, an
 * admin-only flag, counts of successes and failures, a sleep time and when to request
 * cancellation. Validate checks the ids only when CheckOrganizationOrNetwork is set, and then
 * requires exactly one of them. CheckRuntimeParameters first applies the admin-only rule. For an
 * organization id, it then rejects the task if a network exists under that same id.
 */
using System;
using System.Runtime.Serialization;

using JetBrains.Annotations;
using jalneLio.Common.Enums.ScheduledTasks;

namespace jalneLio.Domain.BO.ScheduledTask
{
    /// <summary>
    /// Параметры задачи для тестирования.
    /// </summary>
    [DataContract]
    public class MockTaskParameters : ScheduledTaskParameters
    {
        #region Enums

        /// <summary>
        /// Tells when the test task asks its dispatcher to cancel: never, after the first success
        /// only, or after every success.
        /// </summary>
        public enum RequestCancellationType
        {
            /// <summary>
            /// Не запрашивать отмену.
            /// </summary>
            Never,

            /// <summary>
            /// Один раз при первом успешном выполнении.
            /// </summary>
            OnFirstSuccess,

            /// <summary>
            /// При каждом успешном выполнении.
            /// </summary>
            OnEachSuccess
        }

        #endregion

        #region Constants

        public const string DefaultStageName = "Mock stage";

        public const string DefaultExceptionText = "Planned execution exception.";

        public const string OnlyAdministratorsCanExecuteTaskExceptionText = "Only administrators can execute task.";

        public const ScheduledTaskComplexity DefaultComplexity = ScheduledTaskComplexity.Testing;

        /// <summary>
        /// Пауза между повторными попытками после ошибки.
        /// </summary>
        public const Int32 DefaultDelayAfterFail = 100;

        #endregion

        #region Construction

        /// <summary>
        /// Конструктор для глубокого клонирования.
        /// </summary>
        protected MockTaskParameters()
        {
        }

        /// <summary>
        /// A null organizationOrNetwork leaves both ids null. TimesToComplete starts at 1, while
        /// TimesToFail and SleepFor stay 0 and RequestCancellation stays Never, the first enum
        /// member.
        /// </summary>
        public MockTaskParameters([CanBeNull]OrganizationOrNetwork organizationOrNetwork, Boolean checkOrganizationOrNetwork = false, Boolean runByAdminOnly = false)
        {
            OrganizationId = organizationOrNetwork?.Organization?.Id;
            NetworkId = organizationOrNetwork?.Network?.Id;
            RunByAdminOnly = runByAdminOnly;
            CheckOrganizationOrNetwork = checkOrganizationOrNetwork;
            TimesToComplete = 1;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Идентификатор сети.
        /// </summary>
        [DataMember(Name = "networkId")]
        public Guid? NetworkId { get; set; }

        /// <summary>
        /// Идентификатор организации.
        /// </summary>
        [DataMember(Name = "organizationId")]
        public Guid? OrganizationId { get; set; }

        /// <summary>
        /// Только администратор может запускать задачу.
        /// </summary>
        [DataMember(Name = "runByAdminOnly")]
        public Boolean RunByAdminOnly { get; set; }

        /// <summary>
        /// Проверить по кэшу NetworkId или OrganizationId (зависит от которого не null).
        /// </summary>
        [DataMember(Name = "checkOrganizationOrNetwork")]
        public Boolean CheckOrganizationOrNetwork { get; set; }

        /// <summary>
        /// Количество mock-задач, которые должны успешно завершиться.
        /// </summary>
        [DataMember(Name = "timesToComplete")]
        public Int32 TimesToComplete { get; set; }

        /// <summary>
        /// Количество ошибок перед успешным завершением.
        /// </summary>
        [DataMember(Name = "timesToFail")]
        public Int32 TimesToFail { get; set; }

        /// <summary>
        /// Время выполнения в мс.
        /// </summary>
        [DataMember(Name = "sleepFor")]
        public Int32 SleepFor { get; set; }

        /// <summary>
        /// Необходимо ли у диспатчера запросить отмену задания.
        /// </summary>
        [DataMember(Name = "requestCancellation")]
        public RequestCancellationType RequestCancellation { get; set; }

        [CanBeNull]
        public Guid? OrganizationOrNetworkId
        {
            // The network id wins: with both set, this returns NetworkId, and with neither set it
            // returns null.
            get { return NetworkId.HasValue ? NetworkId : OrganizationId; }
        }

        #endregion

        #region Validation

        /// <summary>
        /// With CheckOrganizationOrNetwork off, any combination passes. With it on, only
        /// network-only or organization-only passes; neither set or both set throws.
        /// </summary>
        public override void Validate()
        {
            if (!CheckOrganizationOrNetwork)
                return;

            if (!NetworkId.HasValue)
            {
                if (!OrganizationId.HasValue)
                {
                    throw new InvalidOperationException("Organization or network id is not defined.");
                }
            }

            if (NetworkId.HasValue)
            {
                if(OrganizationId.HasValue)
                {
                    throw new InvalidOperationException("Organization and network id can't be defined both.");
                }
            }
        }

        public override void CheckRuntimeParameters(ScheduledTask task)
        {
            // This runs whether or not the organization/network check is enabled.
            if (RunByAdminOnly)
            {
                CheckIsAdmin(task.UserName, OnlyAdministratorsCanExecuteTaskExceptionText);
            }

            if (!CheckOrganizationOrNetwork)
            {
                return;
            }

            // Checked again at runtime because the ids have public setters and can change after
            // Validate ran.
            if (!OrganizationOrNetworkId.HasValue)
                throw new InvalidOperationException($"{nameof(OrganizationOrNetworkId)} must be set for {nameof(CheckOrganizationOrNetwork)} option.");

            // A network id needs no lookup and is accepted as is.
            if (NetworkId.HasValue)
            {
                return;
            }

            // Here OrganizationOrNetworkId equals OrganizationId. Finding a network under that id
            // means the id no longer names a standalone organization, so the task fails.
            var network = DAL.DALs.Network.TryGetById(OrganizationOrNetworkId.Value);
            if (network != null)
            {
                throw new InvalidOperationException($"Organization {OrganizationId} now belongs to network.");
            }
        }

        #endregion
    }
}
