using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.CompanyExport
{
    /// <summary>
    /// Информация о прогрессе и факте загрузки в пос с конкретной связкой типов/колонок экспорта.
    /// </summary>
    public class CompanyExportRevision : BaseEntity
    {
        /// <summary>
        /// Protected parameterless constructor used by NHibernate to materialize the entity; it
        /// leaves every field at its default.
        /// </summary>
        protected CompanyExportRevision()
        {
        }

        /// <inheritdoc cref="CompanyExportRevision"/>
        /// <param name="exportId">Идентификатор экспорта данных.</param>
        /// <param name="entityTypeName">Имя загружаемой сущности.</param>
        /// <param name="confirmedRevision">Текущая ревизия, полностью пришедшая в пос.</param>
        /// <param name="confirmedEntityId">Идентификатор последней записи в пос.</param>
        /// <param name="lastSentRevision">Ревизия последней загрузки в пос.</param>
        /// <param name="lastSentEntityId">Идентификатор последней записи в пос.</param>
        /// <param name="lastSentPacketId">Идентификатор пакета при отправке.</param>
        public CompanyExportRevision(Guid exportId, string entityTypeName, long confirmedRevision,
            Guid? confirmedEntityId, long lastSentRevision, Guid? lastSentEntityId, Guid lastSentPacketId)
        {
            ExportId = exportId;
            EntityTypeName = entityTypeName;
            ConfirmedRevision = confirmedRevision;
            ConfirmedEntityId = confirmedEntityId;
            LastSentRevision = lastSentRevision;
            LastSentEntityId = lastSentEntityId;
            LastSentPacketId = lastSentPacketId;
        }

        /// <summary>
        /// Ревизия в экспортированных данных не махла получена в пос.
        /// </summary>
        /// <param name="exportId">Идентификатор экспорта данных.</param>
        /// <param name="entityTypeName">Имя загружаемой сущности.</param>
        /// <param name="lastSentRevision">Ревизия последней загрузки в пос.</param>
        /// <param name="lastSentEntityId">Идентификатор последней записи в пос.</param>
        /// <param name="lastSentPacketId">Идентификатор пакета при отправке.</param>
        public CompanyExportRevision(Guid exportId, string entityTypeName, long lastSentRevision, Guid? lastSentEntityId,
            Guid lastSentPacketId)
        {
            ExportId = exportId;
            EntityTypeName = entityTypeName;
            // -1 marks "nothing confirmed yet"; the same sentinel is used for LastSentRevision
            // once it has been confirmed.
            ConfirmedRevision = -1;
            LastSentRevision = lastSentRevision;
            LastSentEntityId = lastSentEntityId;
            LastSentPacketId = lastSentPacketId;
        }

        public virtual Guid ExportId { get; protected set; }
        public virtual string EntityTypeName { get; protected set; }
        public virtual long ConfirmedRevision { get; protected set; }
        public virtual Guid? ConfirmedEntityId { get; protected set; }
        /// <summary>
        /// Setters are public so a new send can overwrite the pending revision, entity and packet
        /// without creating a new row.
        /// </summary>
        public virtual long LastSentRevision { get; set; }
        public virtual Guid? LastSentEntityId { get; set; }
        public virtual Guid LastSentPacketId { get; set; }

        /// <summary>
        /// Устанавливает последнюю ревизию и идентификатор записи в посе,
        /// как подтвержденные(когда получено подтверждение от пос об успешном импорте).
        /// </summary>
        public virtual void SetLastSentDataConfirmed()
        {
            // A LastSentRevision of -1 means the pending data was already confirmed; returning
            // here keeps a repeated confirmation from overwriting the confirmed values with the
            // cleared ones.
            if (LastSentRevision == -1)
            {
                return;
            }

            // Copy the pending values into the confirmed fields before clearing them; reversing
            // the order would confirm null and -1.
            ConfirmedRevision = LastSentRevision;
            ConfirmedEntityId = LastSentEntityId;

            // Clearing the pending pair makes a second call a no-op. LastSentPacketId is kept.
            LastSentEntityId = null;
            LastSentRevision = -1;
        }
    }
}
