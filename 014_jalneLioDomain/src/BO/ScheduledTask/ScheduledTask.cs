using System;

using jalneLio.Common;
using jalneLio.Common.Enums.ScheduledTasks;

using JetBrains.Annotations;

using NHibernate.Criterion;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.DAL;

using NHibernate.Linq;

using System.Runtime.Serialization.Json;

using StringBuilder = System.Text.StringBuilder;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.ScheduledTask
{
	public abstract class ScheduledTask : BaseGenericEntity<int>
	{
		/// <summary>
		/// Tasks whose Version is above this value are rejected by CheckVersion.
		/// </summary>
		public const ScheduledTaskVersion MaxSupportedTaskVersion = (ScheduledTaskVersion)2;

		/// <summary>
		/// Default for MaxFails: the number of failed runs after which a task is marked FinalFail.
		/// </summary>
		public const int DefaultMaxFailsCount = 30;

		/// <summary>
		/// Default DelayAfterFail in milliseconds: 5 * 60 * 1000 = 300000, or five minutes.
		/// </summary>
		public const int DefaultDelayAfterFail = 5 * 60 * 1000;

		/// <summary>
		/// Default wait in milliseconds after a failed wait for a lock: 10 * 1000 = 10000, or ten
		/// seconds.
		/// </summary>
		public const int DefaultDelayAfterWaitLockFail = 10 * 1000;

		/// <summary>
		/// Default BatchSize, the number of rows handled per database batch.
		/// </summary>
		public const int DefaultBatchSize = 5000;

		/// <summary>
		/// Maximum stored length of JsonResult. The Result setter cuts serialized results to this
		/// many characters, so a long result can be stored as JSON that is not complete.
		/// </summary>
		public const int JsonResultMaxFieldSize = 4000;

		/// <summary>
		/// Максимальный срок, в который оператор может перезапустить задачу
		/// </summary>
		public const int MaxDaysToRestoreTask = 7;

		/// <summary>
		/// Максимальный срок, в который оператор может перезапустить задачу
		/// </summary>
		private static readonly TimeSpan TimeToRestoreTask = TimeSpan.FromDays(MaxDaysToRestoreTask);

		/// <summary>
		/// Статусы задач, которые могут быть исполняемые, когда операторы управляют ими
		/// </summary>
		public static readonly ScheduledTaskStatus[] ActiveStatuses = new ScheduledTaskStatus[2]
		{
			ScheduledTaskStatus.WaitForExecution,
			ScheduledTaskStatus.FinalFail
		};

		/// <summary>
		/// Статусы задач, которые могут быть исполняемые, когда операторы управляют ими
		/// </summary>
		public static readonly ScheduledTaskStatus[] ActiveOrInProgressStatuses = new ScheduledTaskStatus[3]
		{
			ScheduledTaskStatus.WaitForExecution,
			ScheduledTaskStatus.FinalFail,
			ScheduledTaskStatus.InProgress
		};

		/// <summary>
		/// Статусы задач, которые могут быть исполняемые, когда операторы управляют ими
		/// </summary>
		public static readonly ScheduledTaskStatus[] ActiveOrPausedStatuses = new ScheduledTaskStatus[3]
		{
			ScheduledTaskStatus.FinalFail,
			ScheduledTaskStatus.WaitForExecution,
			ScheduledTaskStatus.Paused
		};
		/// <summary>
		/// Statuses of tasks that ended without success. Done is the one finished status that is
		/// not in this set.
		/// </summary>
		public static readonly ScheduledTaskStatus[] FailedFinalStatuses = new ScheduledTaskStatus[3]
		{
			ScheduledTaskStatus.Aborted,
			ScheduledTaskStatus.Cancelled,
			ScheduledTaskStatus.FinalFail
		};

		/// <summary>
		/// All terminal statuses. This is FailedFinalStatuses plus Done.
		/// </summary>
		public static readonly ScheduledTaskStatus[] FinishedStatuses = new ScheduledTaskStatus[4]
		{
			ScheduledTaskStatus.Aborted,
			ScheduledTaskStatus.Cancelled,
			ScheduledTaskStatus.Done,
			ScheduledTaskStatus.FinalFail
		};

		/// <summary>
		/// Paused is counted as inactive here even though it is not a finished status.
		/// </summary>
		public static readonly ScheduledTaskStatus[] InactiveStatuses = new ScheduledTaskStatus[4]
		{
			ScheduledTaskStatus.Done,
			ScheduledTaskStatus.FinalFail,
			ScheduledTaskStatus.Cancelled,
			ScheduledTaskStatus.Paused
		};

		/// <summary>
		/// Every status except WaitForExecution and InProgress.
		/// </summary>
		public static readonly ScheduledTaskStatus[] AllPossiblyExecutableStatuses = new ScheduledTaskStatus[5]
		{
			ScheduledTaskStatus.Aborted,
			ScheduledTaskStatus.Cancelled,
			ScheduledTaskStatus.Done,
			ScheduledTaskStatus.FinalFail,
			ScheduledTaskStatus.Paused
		};

		/// <summary>
		/// Flag combination of the general notification kinds. DontNotify is not part of it.
		/// </summary>
		public const ScheduledTaskNotification NotificationGeneralTypes = ScheduledTaskNotification.OnTenFailsInARow | ScheduledTaskNotification.OnAbortCancelOrPause | ScheduledTaskNotification.OnResume | ScheduledTaskNotification.OnComplete;

		public static readonly ScheduledTaskType[] UniqueTaskTypes;

		/// <summary>
		/// Each concrete task validates its own deserialized parameters here.
		/// </summary>
		public abstract void CheckParameters();

		/// <summary>
		/// Parameterless constructor for NHibernate materialization. It sets no defaults.
		/// </summary>
		protected ScheduledTask()
		{
		}
			/// <summary>
			/// Priority defaults to 5. Retry limits and delays default to the constants above.
			/// Version defaults to the zero enum value.
			/// </summary>
			protected ScheduledTask(DateTimeOffset createdOn, string user, SessionType sessionType, string parametersJson,
				string companyName = null, short? companyId = null, Guid? organizationOrNetworkId = null,
				byte priority = 5, int batchSize = DefaultBatchSize, int maxFails = DefaultMaxFailsCount,
				int delayAfterFail = DefaultDelayAfterFail,
				string description = null, int? waitLockTimeout = null, int? waitForTaskId = null,
				ScheduledTaskComplexity? complexity = null,
				ScheduledTaskNotification notification = ScheduledTaskNotification.DontNotify,
				string emails = null, string externalId = null,
				ScheduledTaskVersion version = default(ScheduledTaskVersion))
			{
				this.Priority = priority;
				// TaskType is read through its virtual getter, so a subclass override supplies the
				// type here. Types not listed in GetComplexityByTaskType throw unless complexity
				// is passed in.
				Complexity = complexity ?? GetComplexityByTaskType(TaskType);
				MaxFails = maxFails;
				DelayAfterFail = delayAfterFail;
				// Text fields are cut to 255 characters to fit their columns.
				Description = description?.Cut(255);
				// Every new task starts in None. Moving it to other statuses is left to the
				// callers.
				Status = ScheduledTaskStatus.None;
				CreatedOn = createdOn;
				UserName = user;
				CompanyId = companyId;
				// Optional. Holds the id of either an organization or a network.
				OrganizationOrNetworkId = organizationOrNetworkId;
				CompanyName = companyName?.Cut(255);
				// Stored as the raw JSON string. GetParameters<T> deserializes it each time it is
				// called.
				Parameters = parametersJson;
				BatchSize = batchSize;
				SessionType = sessionType;
				WaitLockTimeout = waitLockTimeout;
				WaitForTaskId = waitForTaskId;
				Notification = notification;
				// Set through EmailsList so that the trimming and 255-character cut in
				// CutEmailsList apply.
				EmailsList = emails;
				ExternalId = externalId?.Cut(255);
				Version = version;
			}

		public virtual byte Priority
		{
			get;
			set;
		}

		/// <summary>
		/// Флаг, показывающий тип задачи.
		/// </summary>
		public virtual ScheduledTaskType TaskType
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Данное свойство отображает текущее состояние задачи.
		/// </summary>
		public virtual ScheduledTaskStatus Status
		{
			get;
			set;
		}

		/// <summary>
		/// Ценность задачи, показывающая её вес для сервиса НА.
		/// </summary>
		public virtual ScheduledTaskComplexity Complexity
		{
			get;
			set;
		}

		/// <summary>
		/// Дата, на которую запланирован запуск задачи.
		/// </summary>
		public virtual DateTimeOffset CreatedOn
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Пользователь, который поставил задачу в расписание на выполнение.
		/// </summary>
		public virtual string UserName
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// (Optional) Ид компании, в которой выполняется задача.
		/// </summary>
		public virtual short? CompanyId
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// (Optional) Имя компании, в которой выполняется задача.
		/// </summary>
		public virtual string CompanyName
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// (Optional) Ид сети либо ресторана, в которой выполняется задача.
		/// </summary>
		public virtual Guid? OrganizationOrNetworkId
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Id of a task that has to finish before this one runs. Null means there is no dependency.
		/// </summary>
		public virtual int? WaitForTaskId
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Дата последнего выполнения.
		/// </summary>
		public virtual DateTimeOffset? LastExecuted
		{
			get;
			set;
		}

		/// <summary>
		/// Время исполнения задачи.
		/// </summary>
		public virtual int ExecutionTime
		{
			get;
			set;
		}

		/// <summary>
		/// Суммарное время выполнения задачи (за всю историю, не учитывая время между полновесными ретраями).
		/// </summary>
		public virtual long TotalExecutionTime
		{
			[UsedImplicitly]
			get;
			set;
		}

		/// <summary>
		/// Количество неудачных выполнений задачи (обнуляется при ручном запуске задачи вручную).
		/// </summary>
		public virtual int FailsCount
		{
			get;
			set;
		}

		/// <summary>
		/// Количество неудачных выполнений задачи перед 
		/// тем как будет отмечено что произошла ошибка и задача будет помечена как невыполняемая (FinalFail).
		/// </summary>
		public virtual int MaxFails
		{
			get;
			set;
		}

		/// <summary>
		/// Количество неудачных выполнений задачи за всю её историю.
		/// </summary>
		public virtual int TotalFailsCount
		{
			get;
			set;
		}

		/// <summary>
		/// Количество выполнений задачи за всю её историю.
		/// </summary>
		public virtual int ExecutionsCount
		{
			get;
			set;
		}

		/// <summary>
		/// Задержка перед очередным выполнением задачи, если было предыдущее не успешное выполнение.
		/// </summary>
		public virtual int DelayAfterFail
		{
			get;
			set;
		}

		/// <summary>
		/// Сообщение об ошибке.
		/// </summary>
		public virtual string ErrorMessage
		{
			get;
			set;
		}

		/// <summary>
		/// Текущий прогресс выполнения задачи
		/// </summary>
		public virtual int Progress
		{
			get;
			set;
		}

		/// <summary>
		/// Текущий этап выполнения задачи
		/// </summary>
		public virtual string Stage
		{
			get;
			set;
		}

		/// <summary>
		/// Параметры задачи.
		/// </summary>
		public virtual string Parameters
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Размер батча задачи для операций с БД, предотвращающий 
		/// генерации слишком большого количества DML запросов на 
		/// одной транзации. В такие операции входят повторения 
		/// SELECT, UPDATE, DELETE.
		/// </summary>
		public virtual int BatchSize
		{
			get;
			set;
		}

		/// <summary>
		/// Тип сессии, в рамках выполнения которой будет работать задача.
		/// </summary>
		public virtual SessionType SessionType
		{
			get;
			set;
		}

		/// <summary>
		/// Таймаут перед задачей возможной блокировки, 
		/// за который нужно освободить ресурс, до того как будет 
		/// сгенерирована ошидка и ресурс отдан другой сессии.
		/// </summary>
		public virtual int? WaitLockTimeout
		{
			get;
			set;
		}

		/// <summary>
		/// Результат выполнения задания.
		/// </summary>
		protected internal virtual string JsonResult
		{
			get;
			set;
		}

		/// <summary>
		/// Результат выполнения задания. Переопределяется в наследниках для указания 
		/// конкретного типа, наследующего <see cref="ScheduledTaskResult"/>
		/// </summary>
		public virtual object Result
		{
			// The base class cannot tell which result type to use, so a stored result here means a
			// subclass forgot to override this getter.
			get
			{
				if (JsonResult != null)
				{
					throw new InvalidOperationException("Result getter should be overriden.");
				}
				return null;
			}
			set
			{
				// Setting null clears the stored result. Any other value is serialized with
				// Newtonsoft and cut to JsonResultMaxFieldSize.
				JsonResult = value?.ToJsonNewtonsoft().Cut(JsonResultMaxFieldSize);
			}
		}

		public virtual ScheduledTaskNotification Notification
		{
			get;
			set;
		}

		/// <summary>
		/// Адреса почты аккаунтов, кому будут отправлены сообщения о завершении задачи. 
		/// </summary>
		/// <remarks>Emails разделены «;»</remarks>
		protected virtual string Emails
		{
			get;
			set;
		}

		/// <summary>
		/// Адреса почты аккаунтов, кому будут отправлены сообщения о завершении задачи
		/// без сточек из UserName.
		/// </summary>
		/// <remarks>Emails разделены «;»</remarks>
		public virtual string EmailsList
		{
			get => Emails;
			set => Emails = CutEmailsList(value);
		}

		/// <summary>
		/// Дополнительная статистика по задаче.
		/// </summary>
		public virtual string JsonStatistics
		{
			get;
			set;
		}

		/// <summary>
		/// Описание задачи. Может содержать отличную информацию от <see cref="CompanyName"/>.
		/// </summary>
		public virtual string Description
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <summary>
		/// Идентификатор внешней системы, который может содержать как название, 
		/// так и идентификатор внешней задачи в формате GUID.
		/// </summary>
		public virtual string ExternalId
		{
			get;
			set;
		}

		/// <summary>
		/// Версия задачи, определяет какие механизмы в pipeline задачи (NH, optimistic lock, etc) использовать.
		/// Проставляется на момент создания задачи и ее автора в зависимости от окружения.
		/// Аккуратно в будущем расширять задачи.
		/// </summary>
		public virtual ScheduledTaskVersion Version
		{
			[UsedImplicitly]
			get;
			protected set;
		}

		/// <remarks>
		/// Immutable in runtime. Hack for settings before every part execution.
		/// </remarks>
		public virtual bool RequiresUpdateOnTaskCancel => false;

		/// <summary>
		/// Maps each task type to the weight it adds to the workload. Any type not listed throws
		/// ArgumentOutOfRangeException, so a new task type needs a case here or an explicit
		/// complexity.
		/// </summary>
		[Pure]
		protected static ScheduledTaskComplexity GetComplexityByTaskType(ScheduledTaskType taskType)
		{
			switch (taskType)
			{
				case ScheduledTaskType.UpgradeScript:
				case ScheduledTaskType.RemoveGuestRegistrations:
				case ScheduledTaskType.ExportRfmReports:
				case ScheduledTaskType.TransferNomenclature:
				case ScheduledTaskType.TransferSystemEvents:
					return ScheduledTaskComplexity.Minimal;

				case ScheduledTaskType.CustomerReport:
					return ScheduledTaskComplexity.Minimum;

				case ScheduledTaskType.BalanceReport:
				case ScheduledTaskType.ConsumptionReport:
				case ScheduledTaskType.MarkCustomerReport:
				case ScheduledTaskType.CustomerReportStageReport:
				case ScheduledTaskType.ProductReports:
				case ScheduledTaskType.ProductReportsStageReport:
				case ScheduledTaskType.VisitAndOrderReport:
				case ScheduledTaskType.CustomersAndInvoicesReport:
				case ScheduledTaskType.ProductAnalysisReport:
				case ScheduledTaskType.PersonalDiscountReport:
				case ScheduledTaskType.ProfitAndLossReport:
					return ScheduledTaskComplexity.Normal;

				case ScheduledTaskType.SalesReportByNodeParts:
				case ScheduledTaskType.GuestBonusTransactionsReport:
					return ScheduledTaskComplexity.Maximum;

				default:
					throw new ArgumentOutOfRangeException(nameof(taskType), taskType, @"Unexpected task complexity type.");
			}
		}

		/// <summary>
		/// Возвращает результат выполнения задачи, десериализуя его из JSON.
		/// </summary>
		[Pure]
		public virtual T GetResultOrDefault<T>()
		{
			// A null result gives default(T). Malformed JSON is handled by FromJsonOrDefault
			// instead of being thrown.
			return JsonResult == null ? default(T) : JsonResult.FromJsonOrDefault<T>();
		}

		/// <summary>
		/// Возвращает результат выполнения задачи, в виде строки JSON.
		/// </summary>
		[Pure]
		public virtual string GetJsonResult()
		{
			return JsonResult;
		}

		/// <summary>
		/// Возвращает параметры задачи, десериализуя результат из JSON.
		/// </summary>
		[Pure]
		public virtual T GetParameters<T>()
			where T : ScheduledTaskParameters
		{
			// Deserializes Parameters again on every call, so changes to the returned object are
			// not saved back.
			return Parameters.FromJson<T>();
		}

		/// <summary>
		/// Admins and support may manage tasks by default. Subclasses can narrow this, as
		/// UpgradeScriptTask does.
		/// </summary>
		[Pure]
		public virtual bool CanBeManaged(bool isAdmin, bool isSupport)
		{
			return isAdmin || isSupport;
		}

		[Pure]
		public virtual bool CanBeRestored(bool isAdmin, bool isSupport)
		{
			// Only admins can restore a task. isSupport is accepted to keep the signature the same
			// as CanBeManaged.
			return isAdmin && CanBeRestoredByStatus(Status) && CanBeRestoredByCreationTime(CreatedOn);
		}

		[Pure]
		public static bool CanBeRestoredByStatus(ScheduledTaskStatus taskStatus)
		{
			// Only FinalFail and Cancelled tasks can be restored. Aborted, Done and Paused cannot.
			return taskStatus == ScheduledTaskStatus.FinalFail || taskStatus == ScheduledTaskStatus.Cancelled;
		}

		[Pure]
		public static bool CanBeRestoredByCreationTime(DateTimeOffset taskCreationTime)
		{
			// The limit is inclusive. A task created exactly 7 days ago can still be restored, one
			// created 7 days and 1 second ago cannot. A creation time in the future gives a
			// negative difference and passes.
			return SystemTime.NowOffset - taskCreationTime <= TimeToRestoreTask;
		}

		[Pure]
		public virtual StringBuilder GetTaskInfoHtml(bool includeError = false)
		{
			var sb = new StringBuilder()
				.Append("Task info: ").AppendHtmlLine(ToString())
				.Append("Description: ").AppendHtmlLine(Description)
				.Append("Owner: ").AppendHtmlLine(UserName);

			if (includeError)
			{
				// The error section is added only when the caller asks for it.
				sb.AppendHtmlLine("Last error:").AppendHtmlLine(ErrorMessage);
			}

			return sb;
		}

		public virtual void SetWaitForTaskId(int? taskId)
		{
			WaitForTaskId = taskId;
		}

		public virtual void CheckVersion()
		{
			// A task written with a newer pipeline version must not be run by code that does not
			// know that version.
			if (Version > MaxSupportedTaskVersion)
			{
				throw new InvalidOperationException($"Task version {Version} is not supported. " +
				                                    $"Max supported version is {MaxSupportedTaskVersion} ({(int)MaxSupportedTaskVersion}).");
			}
		}

		[Pure]
		private static string CutEmailsList(string sourceEmails)
		{
			// Blank or whitespace-only input is stored as null, not as an empty string.
			if (string.IsNullOrWhiteSpace(sourceEmails))
			{
				return null;
			}

			var result = sourceEmails.Trim();
			// Over 255 characters, the list is cut back to the last ';' so that no address is
			// split. For example, a 300-character list whose last ';' inside the first 255
			// characters is at index 240 keeps characters 0 to 239.
			if (result.Length > 255)
			{
				result = result.Cut(255);
				var lastSemicolonIndex = result.LastIndexOf(';');
				if (lastSemicolonIndex == -1)
				{
					// An over-long value with no ';' in its first 255 characters cannot be cut at
					// an address boundary, so it is rejected.
					throw new ArgumentException("Emails contains invalid value: " + sourceEmails);
				}

				result = result.Substring(0, lastSemicolonIndex);
			}

			return result;
		}

		#region Overrides of AbstractEntity

		///  <summary> nothing. </summary>
		public override void GenerateIdIfEmpty()
		{
		}

		#endregion

		/// <summary>
		/// Use this where a company is required. It throws ArgumentNullException when CompanyId is
		/// null.
		/// </summary>
		public virtual short CompanyIdOrThrow
		{
			get
			{
				if (!CompanyId.HasValue)
				{
					throw new ArgumentNullException(nameof(CompanyId));
				}

				return CompanyId.Value;
			}
		}

		public virtual int GetDefaultDelayAfterFail => DefaultDelayAfterFail;

		#region Overrides of Object

		public override string ToString()
		{
			// Also used as the first line of GetTaskInfoHtml.
			return $"TaskId: {Id}, type: {TaskType}, status: {Status}, batchSize: {BatchSize}, stage: '{Stage}', progress: {Progress}";
		}

		#endregion
	}

	/// <summary>
	/// Информация о задаче для трансферта данных в backoffice
	/// </summary>
	public class ScheduledTaskBoInfo
	{
		/// <summary>
		/// Ид задачи
		/// </summary>
		public int Id
		{
			get; protected set;
		}

		/// <summary>
		/// Флаг, показывающий тип задачи.
		/// </summary>
		public virtual ScheduledTaskType TaskType
		{
			get; protected set;
		}


		/// <summary>
		/// Данное свойство отображает текущее состояние задачи.
		/// </summary>
		public virtual ScheduledTaskStatus Status
		{
			[UsedImplicitly] get; protected set;
		}

		/// <summary>
		/// Ид задачи, которую нужно выполнить перед этой
		/// </summary>
		public virtual int? WaitForTaskId
		{
			[UsedImplicitly] get; protected set;
		}
	}
}
