using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.CompanyExport
{
    /// <summary>
    /// Данные об начавшемся импорте
    /// </summary>
    public class CompanyImport : BaseEntity, ILogicallyDeletable, ICompanyIdLinkedEntity
    {
        /// <summary>
        /// Protected constructor used by NHibernate.
        /// </summary>
        protected CompanyImport() : base()
        {
        }

        /// <inheritdoc cref="CompanyImport"/>
        /// <param name="id">Идентификатор импорта.</param>
        /// <param name="exportId">Идентификатор экспорта.</param>
        /// <param name="companyId">Идентификатор компании на которую был загружен экспорт.</param>
        /// <param name="companyName">Имя компании на которую прилетел экспорт.</param>
        /// <param name="organizationOrNetworkId">Идентификатор организации или сети на которую был сделан экспорт.</param>
        /// <param name="sourceCompanyId">Идентификатор компании с которой был загружен экспорт.</param>
        /// <param name="whenCreated">Время создания записи о начале импорта.</param>
        /// <param name="exportServerName">server.Name с evreRia, который выполнял экспорт.</param>
        public CompanyImport(Guid id, Guid exportId, short companyId, string companyName, Guid organizationOrNetworkId, short sourceCompanyId,
            DateTimeOffset whenCreated, string exportServerName) : base(id)
        {
            ExportId = exportId;
            CompanyId = companyId;
            CompanyName = companyName;
            OrganizationOrNetworkId = organizationOrNetworkId;
            SourceCompanyId = sourceCompanyId;
            WhenCreated = whenCreated;
            ExportServerName = exportServerName;

            // A new import starts with no received or imported packet; Guid.Empty stands for
            // "none" in these non-nullable ids.
            LastReceivedPacketId = Guid.Empty;
            LastReceiveDate = null;
            ImportedPacketId = Guid.Empty;
            LastImportDate = null;
            IsDeleted = false;
            WhenDeleted = null;

            Status = CompanyImportStatus.New;
        }

        public virtual Guid ExportId { get; protected set; }

        /// <summary>
        /// Идентификатор компании, с которой производится экспорт данных.
        /// </summary>
        /// <remarks>Является "временным" в том случае если переехали в сеть(или раздельные компании).</remarks>
        public virtual short SourceCompanyId { get; protected set; }

        /// <summary>
        /// Идентификатор целевой компании. Может отличаться от <see cref="SourceCompanyId"/>, если переносится на сеть.
        /// </summary>
        public virtual short CompanyId { get; protected set; }
        public virtual string CompanyName { get; protected set; }

        /// <summary>
        /// Если экспорт уже делался ранее, то это идентификатор организации(или сети), в которую делается экспорт.
        /// </summary>
        public virtual Guid? OrganizationOrNetworkId { get; protected set; }

        public virtual DateTimeOffset WhenCreated { get; protected set; }
        public virtual string ExportServerName { get; protected set; }

        public virtual Guid LastReceivedPacketId { get; protected set; }
        public virtual DateTimeOffset? LastReceiveDate { get; protected set; }

        public virtual Guid ImportedPacketId { get; protected set; }
        public virtual DateTimeOffset? LastImportDate { get; protected set; }

        public virtual CompanyImportStatus Status { get; protected set; }

        /// <summary>
        /// Количество неудачных попыток получить пакет. Сбрасывается после успешного импорта пакета.
        /// </summary>
        public virtual int FailCount { get; protected set; }

        /// <summary>
        /// Последняя ошибка при импорте.
        /// </summary>
        public virtual string LastErrorMessage { get; protected set; }
        public virtual DateTimeOffset? LastErrorDate { get; protected set; }

        public virtual bool IsDeleted { get; set; }
        public virtual DateTime? WhenDeleted { get; set; }
        
        public virtual DateTimeOffset? WhenCompleted { get; protected set; }

        /// <summary>
        /// Информация о пришедших пакетах. Для Json-сериализация.
        /// </summary>
        public virtual string ImportStatisticsJson { get; protected set; }

        /// <summary>
        /// True when data moves to another company id, for example 5 into 7. Imported rows then
        /// need their company id rewritten.
        /// </summary>
        public virtual bool ShouldChangeCompanyId => CompanyId != SourceCompanyId;

        /// <summary>
        /// Байл ли начат данный импорт.
        /// После этого выполняется его проверка и переход в Processed.
        /// </summary>
        public virtual bool IsAllowanceConfirmed => Status == CompanyImportStatus.AllowanceConfirmed || Status == CompanyImportStatus.Completed;

        public virtual List<ImportPacketResult> ImportStatistics
        {
            get
            {
                // The cached list wins over the JSON. After NHibernate loads only the JSON, each
                // get deserializes a fresh list, so mutating that list alone is not persisted;
                // assign it back through the setter.
                return importStatistics ?? ImportStatisticsJson?.FromJsonOrDefault<List<ImportPacketResult>>();
            }
            protected set
            {
                importStatistics = value;
                // Keeps the JSON column in sync with the list on every assignment; null clears
                // both.
                ImportStatisticsJson = value?.ToJson();
            }
        }
        
        public virtual bool IsInActiveStatus => ActiveStatuses.Contains(Status);

        /// <summary>
        /// Covers Processed, AllowanceConfirmed and Completed.
        /// </summary>
        public virtual bool IsFinalized => Status == CompanyImportStatus.Processed || IsAllowanceConfirmed;

        /// <summary>
        /// Устанавливает, что пакет успешно импортирован.
        /// </summary>
        /// <param name="packetId">Идентификатор импортированного блока.</param>
        public virtual void SetPacketImported(Guid packetId)
        {
            ImportedPacketId = packetId;
            LastImportDate = SystemTime.NowOffset;
            // Any successful packet moves the import to InProgress and resets the failure count,
            // whatever the previous status was.
            Status = CompanyImportStatus.InProgress;
            FailCount = 0;
        }

        /// <summary>
        /// Изменяет статус импорта.
        /// </summary>
        /// <param name="status">Новый статус.</param>
        public virtual void SetStatus(CompanyImportStatus status)
        {
            Status = status;
            if (status == CompanyImportStatus.Completed)
            {
                // WhenCompleted uses UTC, while the other timestamps here use
                // SystemTime.NowOffset.
                WhenCompleted = SystemTime.UtcNowOffset;
            }
        }

        /// <summary>
        /// Устанавливает последний полученный блок данных.
        /// </summary>
        /// <param name="packetId">Идентификатор последнего полученного блока данных.</param>
        public virtual void SetLastReceivedPacketInfo(Guid packetId)
        {
            LastReceivedPacketId = packetId;
            LastReceiveDate = SystemTime.NowOffset;
        }

        /// <summary>
        /// Информация о том, что- в процессе импорта произошла ошибка.
        /// </summary>
        /// <param name="errorMessage">Строковое представление ошибки.</param>
        public virtual void SetError(string errorMessage)
        {
            LastErrorDate = SystemTime.NowOffset;
            LastErrorMessage = errorMessage;
            // The count goes up even outside active statuses; only the move to Failed is limited
            // to active ones.
            FailCount++;

            // The check is strictly greater-than, so with MaxFailsCount 30 the 31st consecutive
            // error sets Failed.
            if (IsInActiveStatus && FailCount > MaxFailsCount)
            {
                SetStatus(CompanyImportStatus.Failed);
            }
        }

        /// <summary>
        /// Установить статус, когда админ остановил загрузку.
        /// </summary>
        public virtual void SetStatusAborted()
        {
            Status = CompanyImportStatus.Aborted;
            // Aborted and cancelled imports are also logically deleted, so they drop out of normal
            // queries.
            this.MarkDeleted(true);
        }

        public virtual void SetStatusManuallyCancelled()
        {
            Status = CompanyImportStatus.ManuallyCancelled;
            this.MarkDeleted(true);
        }

        /// <summary>
        /// Обновляет информацию об успешной загрузке пакета с данными.
        /// </summary>
        /// <param name="packetId">Идентификатор импортированного пакета.</param>
        /// <param name="duration">Время импорта.</param>
        /// <param name="errorMessage">Информация об ошибке(если блок пропущен).</param>
        public virtual void UpdateImportStatistics(Guid packetId, TimeSpan duration, string errorMessage = null)
        {
            // WhenReceived is derived by subtracting the duration from now. A packet that took 2 s
            // and finished at 12:00:10 is recorded as received at 12:00:08.
            var importItem = new ImportPacketResult
            {
                PacketId = packetId,
                ExecutionTime = duration,
                WhenReceived = SystemTime.NowOffset - duration,
                ErrorMessage = errorMessage
            };

            var importStatistics = ImportStatistics ?? new List<ImportPacketResult>();
            importStatistics.Add(importItem);
            // The list is reassigned through the setter so the JSON column is rewritten.
            ImportStatistics = importStatistics;
        }

        public virtual void RestoreStatusFromFailed()
        {
            // Only Failed can be restored; any other status throws instead of silently resetting
            // the count.
            if (Status != CompanyImportStatus.Failed)
            {
                throw new InvalidOperationException("Import status should be Failed before reset.");
            }

            Status = CompanyImportStatus.InProgress;
            FailCount = 0;
        }

        /// <summary>
        /// Восстанавливает статус импорта из состояния Completed в InProgress.
        /// </summary>
        public virtual void ResumeImportFromCompletedState()
        {
            if (Status != CompanyImportStatus.Completed)
            {
                throw new InvalidOperationException($"Import status must be {CompanyImportStatus.Completed} to resume. Current status: {Status}.");
            }

            // Completed imports may have been logically deleted, so the deletion flag is cleared
            // before the import resumes.
            this.MarkDeleted(false);
            Status = CompanyImportStatus.InProgress;
            FailCount = 0;
        }

        public override string ToString()
        {
            return $"Import: (Id: {Id}, CompanyId: {CompanyId}, ExportId: {ExportId}, SourceCompanyId: {SourceCompanyId}, Status: {Status}, ImportedPacketId: {ImportedPacketId})";
        }

        /// <summary>
        /// Serialized as part of ImportStatisticsJson; renaming DataMember properties breaks
        /// reading stored JSON.
        /// </summary>
        [DataContract]
        public class ImportPacketResult
        {
            [DataMember]
            public Guid PacketId { get; set; }

            [DataMember]
            public DateTimeOffset WhenReceived { get; set; }

            [DataMember]
            public TimeSpan ExecutionTime { get; set; }

            [DataMember]
            public string ErrorMessage { get; set; }
        }

        /// <summary>
        /// Failed, Aborted, ManuallyCancelled and Completed are not listed, so SetError never sets
        /// Failed once an import has reached those statuses.
        /// </summary>
        public static readonly HashSet<CompanyImportStatus> ActiveStatuses = new HashSet<CompanyImportStatus>
        {
            CompanyImportStatus.New,
            CompanyImportStatus.InProgress,
            CompanyImportStatus.Processed,
            CompanyImportStatus.AllowanceConfirmed
        };

        /// <summary>
        /// Максимальное количество ошибок при получении блока.
        /// </summary>
        private const int MaxFailsCount = 30;

        private List<ImportPacketResult> importStatistics;
    }
}
