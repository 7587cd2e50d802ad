/*
 * Generic task bases that tie a task to typed parameters and, optionally, a typed result. On
 * construction, the parameters are serialized into the base Parameters string together with their
 * Version, and then validated. TaskParameters deserializes that string once and caches it.
 * CheckParameters first checks that CompanyId and OrganizationOrNetworkId agree through the
 * data-layer caches, then hands the task to the parameters' own CheckRuntimeParameters. The two
 * result variants override only the Result getter to deserialize JsonResult into a reference-type
 * or value-type result; setting Result still goes through the base setter.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Common.Exceptions;

namespace jalneLio.Domain.BO.ScheduledTask
{
    /// <summary>
    /// Базовый класс задачи с параметрами.
    /// </summary>
    public abstract class ScheduledTask<TParam> : ScheduledTask
        where TParam : ScheduledTaskParameters
    {
        /// <summary>
        /// Used when the task is loaded from the database, where Parameters is filled from storage
        /// rather than from a typed object.
        /// </summary>
        protected ScheduledTask()
        {
        }

        /// <summary>
        /// CreatedOn is taken from SystemTime.NowOffset at construction, and the task's Version
        /// comes from parameters.Version rather than from a constructor argument.
        /// </summary>
        protected ScheduledTask(
            string user,
            SessionType sessionType,
            TParam parameters,
            string companyName = null,
            short? companyId = null,
            Guid? organizationOrNetworkId = null,
            byte priority = 5,
            int batchSize = DefaultBatchSize,
            int maxFails = DefaultMaxFailsCount,
            int delayAfterFail = DefaultDelayAfterFail,
            string description = null,
            int? waitLockTimeout = null,
            int? waitForTaskId = null,
            jalneLio.Common.Enums.ScheduledTasks.ScheduledTaskComplexity? complexity = null,
            ScheduledTaskNotification notification = ScheduledTaskNotification.DontNotify,
            string emails = null,
            string externalId = null)
            : base(
                SystemTime.NowOffset,
                user,
                sessionType,
                parameters.ToJson(),
                companyName,
                companyId,
                organizationOrNetworkId,
                priority,
                batchSize,
                maxFails,
                delayAfterFail,
                description,
                waitLockTimeout,
                waitForTaskId,
                complexity,
                notification,
                emails,
                externalId,
                parameters.Version)
        {
            // Runs after the base constructor has stored the JSON, so invalid parameters throw out
            // of the constructor and no task instance is returned.
            parameters.Validate();
        }

        /// <summary>
        /// Holds the deserialized parameters after the first read of TaskParameters.
        /// </summary>
        private TParam taskParameters;

        /// <summary>
        /// Параметры задания.
        /// </summary>
        public virtual TParam TaskParameters
        {
            // Deserializes only on first access; later reads return the cached object even if
            // Parameters is reassigned.
            get { return taskParameters ?? (taskParameters = Parameters.FromJson<TParam>()); }
        }

        /// <summary>
        /// Проверка параметров задачи.
        /// </summary>
        public override void CheckParameters()
        {
            // The cross-check runs only when both ids are present; otherwise only the parameter
            // checks run. For example, with CompanyId 7 and id G, the pattern organization cached
            // for 7 must have Id G, and G must resolve back to company 7.
            if (CompanyId != null && OrganizationOrNetworkId != null)
            {
                var organizationOrNetwork = DAL.DALs.PatternOrganizationLink.TryGetOrganizationOrNetwork(CompanyId.Value);
                if (organizationOrNetwork == null)
                    throw new CommonInvalidOperationException($"Pattern organization was not found by companyId {CompanyId.Value}.");

                if (organizationOrNetwork.Id != OrganizationOrNetworkId)
                {
                    throw new CommonInvalidOperationException($"{nameof(OrganizationOrNetworkId)}='{OrganizationOrNetworkId}' in task {Id} doesn't correspond to {organizationOrNetwork}, " +
                        $"obtained from the cache by company id {CompanyId}.");
                }

                var taskCompanyIdFromOrganizationOrNetworkId = DAL.DALs.Company.GetIdByOrganizationOrNetworkId(OrganizationOrNetworkId.Value);

                // The lookup result is lifted to int? so it can be compared with the nullable
                // short CompanyId.
                if (CompanyId != (int?) taskCompanyIdFromOrganizationOrNetworkId)
                {
                    throw new CommonInvalidOperationException($"{nameof(CompanyId)}={CompanyId} in task {Id} doesn't correspond to company id {taskCompanyIdFromOrganizationOrNetworkId}, " +
                        $"obtained from the cache by {nameof(OrganizationOrNetworkId)}={OrganizationOrNetworkId}.");
                }
            }

            // Always runs last, so the parameter-specific checks see a task whose company and
            // organization ids already agree.
            TaskParameters.CheckRuntimeParameters(this);
        }
    }



    /// <summary>
    /// Базовый класс задачи с параметрами и результатом.
    /// </summary>
    public abstract class ScheduledTask<TParam, TResult> : ScheduledTask<TParam>
        where TParam : ScheduledTaskParameters
        where TResult : class, new()
    {
        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД. 
        /// </summary>
        protected ScheduledTask()
        {
        }

        /// <summary>
        /// Конструктор для генерации автоматических задач.
        /// </summary>
        /// <param name="companyName"
        /// >Если задача генерируется предопределённо, например, из scheduled-task,<br />
        /// задачу можно использовать только на той сети/организации, с которой она определена.<br />
        /// Если не указать companyName и companyId, задачу можно будет использовать для любой организации.
        /// </param>
        /// <param name="companyId"
        /// >Если задача генерируется предопределённо, например, из scheduled-task,<br />
        /// задачу можно использовать только на той сети/организации, с которой она определена.<br />
        /// Если не указать companyName и companyId, задачу можно будет использовать для любой организации.
        /// </param>
        protected ScheduledTask(
            string user,
            SessionType sessionType,
            TParam parameters,
            string companyName = null,
            short? companyId = null,
            Guid? organizationOrNetworkId = null,
            byte priority = 5,
            int batchSize = DefaultBatchSize,
            int maxFails = DefaultMaxFailsCount,
            int delayAfterFail = DefaultDelayAfterFail,
            string description = null,
            int? waitLockTimeout = null,
            int? waitForTaskId = null,
            jalneLio.Common.Enums.ScheduledTasks.ScheduledTaskComplexity? complexity = null,
            ScheduledTaskNotification notification = ScheduledTaskNotification.DontNotify,
            string emails = null,
            string externalId = null)
            : base(
                user,
                sessionType,
                parameters,
                companyName,
                companyId,
                organizationOrNetworkId,
                priority,
                batchSize,
                maxFails,
                delayAfterFail,
                description,
                waitLockTimeout,
                waitForTaskId,
                complexity,
                notification,
                emails,
                externalId)
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// Результат задания.
        /// </summary>
        public virtual TResult GetResult()
        {
            // The overridden getter below returns a TResult instance, or a new one when JsonResult
            // is null.
            var result = (TResult)Result;

            if (result == null)
                throw new System.NullReferenceException("Result can't be null.");

            return result;
        }

        /// <summary>
        /// Результат задания.
        /// </summary>
        public override object Result
        {
            get
            {
                // A missing JSON string, or a parse that yields null, both fall back to a freshly
                // constructed TResult.
                return JsonResult?.FromJsonNewtonsoftOrDefault<TResult>() ?? new TResult();
            }
        }

        #endregion
    }


    /// <summary>
    /// Базовый класс задачи с параметрами и результатом, где результат - структура.
    /// </summary>
    /// <typeparam name="TParam"></typeparam>
    /// <typeparam name="TResult"></typeparam>
    public abstract class ScheduledTaskWithValueTypeResult<TParam, TResult> : ScheduledTask<TParam>
        where TParam : ScheduledTaskParameters
        where TResult : struct
    {
        #region Construction

        /// <summary>
        /// Конструктор для инициализации из БД. 
        /// </summary>
        protected ScheduledTaskWithValueTypeResult()
        {
        }


        /// <summary>
        /// Конструктор для генерации автоматических задач.
        /// </summary>
        protected ScheduledTaskWithValueTypeResult(string user, SessionType sessionType, TParam parameters,
            string companyName = null, short? companyId = null, Guid? organizationOrNetworkId = null, byte priority = 5,
            int batchSize = DefaultBatchSize, int maxFails = DefaultMaxFailsCount, int delayAfterFail = DefaultDelayAfterFail, string description = null,
            int? waitLockTimeout = null, int? waitForTaskId = null, ScheduledTaskComplexity? complexity = null,
            ScheduledTaskNotification notification = ScheduledTaskNotification.DontNotify, string emails = null)
            : base(user, sessionType, parameters, companyName, companyId, organizationOrNetworkId, priority, batchSize,
                maxFails, delayAfterFail, description, waitLockTimeout, waitForTaskId, complexity, notification, emails)
        {
        }

        #endregion

        #region Public

        /// <summary>
        /// Результат задания.
        /// </summary>
        public virtual TResult GetResult()
        {
            // Result holds a boxed TResult, which unboxes into the nullable form here.
            var result = (TResult?)Result;

            if (result == null)
                throw new System.NullReferenceException("Result can't be null.");

            return result.Value;
        }

        /// <summary>
        /// Результат задания.
        /// </summary>
        public override object Result
        {
            get
            {
                var json = JsonResult;
                // With no stored JSON, the result is the default-constructed struct. This
                // variant's constructor does not forward externalId, so ExternalId stays null for
                // tasks built through it.
                return (json == null) ? new TResult() : json.FromJsonNewtonsoftOrDefault<TResult>();
            }
        }

        #endregion
    }
}
