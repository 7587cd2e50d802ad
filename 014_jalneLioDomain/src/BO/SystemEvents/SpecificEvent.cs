using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.SystemEvents
{
    /// <summary>
    /// Событие над специфической сущностью с конкретными значениями.
    /// </summary>
    public class SpecificEvent : BaseEntity, ICompanyIdLinkedEntity, IMigratableToCompanyEntity, IMigratableToNetwork
    {
        protected SpecificEvent() { }

        /// <summary>
        /// Событие над специфической сущностью с конкретными значениями.
        /// </summary>
        /// <param name="entityId">Идентификатор сущности.</param>
        /// <param name="companyId">Идентификатор компании.</param>
        /// <param name="systemEventId">Системное событие, к котрому привязаны специфические события.</param>
        /// <param name="fieldName">Наименование свойства.</param>
        /// <param name="valueBefore">Значение свойства до изменения.</param>
        /// <param name="valueAfter">Значение свойства после изменения.</param>
        /// <param name="entityType">Тип сущности.</param>
        /// <param name="bizLoginEntryId">Идентификатор сессии биз-приложения.</param>
        /// <param name="apiClientId">Идентификатор API-клиента.</param>
        /// <param name="systemTime">Время события системы (UTC).</param>
        public SpecificEvent(Guid entityId, short companyId, Guid? systemEventId, string fieldName, string valueBefore, string valueAfter, string entityType, Guid? bizLoginEntryId, Guid? apiClientId, DateTimeOffset systemTime)
        {
            EntityId = entityId;
            SystemEventId = systemEventId;
            // Field name and entity type are required; entity id and company are value types and
            // cannot be null.
            FieldName = fieldName ?? throw new ArgumentNullException(nameof(fieldName));
            EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
            BizLoginEntryId = bizLoginEntryId;
            ApiClientLoginEntryId = apiClientId;
            // Values are cut to 255 characters, so long values are stored truncated; null stays
            // null.
            ValueBefore = valueBefore?.Cut(255);
            ValueAfter = valueAfter?.Cut(255);
            SystemTime = systemTime;
            CompanyId = companyId;
        }

        /// <summary>
        /// Идентификатор сущности.
        /// </summary>
        public virtual Guid EntityId { get; set; }
        /// <summary>
        /// Идентификатор компании.
        /// </summary>
        public virtual Int16 CompanyId { get; set; }
        /// <summary>
        /// Системное событие, к котрому привязаны специфические события.
        /// </summary>
        public virtual Guid? SystemEventId { get; set; }
        /// <summary>
        /// Идентификатор сессии бэк-приложения.
        /// </summary>
        public virtual Guid? BizLoginEntryId { get; set; }
        /// <summary>
        /// Идентификатор API-клиента.
        /// </summary>
        public virtual Guid? ApiClientLoginEntryId { get; set; }
        /// <summary>
        /// Наименование свойства.
        /// </summary>
        public virtual string FieldName { get; set; }
        /// <summary>
        /// Значение свойства до изменения.
        /// </summary>
        public virtual string ValueBefore { get; set; }
        /// <summary>
        /// Значение свойства после изменения.
        /// </summary>
        public virtual string ValueAfter { get; set; }
        /// <summary>
        /// Тип сущности.
        /// </summary>
        public virtual string EntityType { get; set; }
        /// <summary>
        /// Время события системы (UTC).
        /// </summary>
        public virtual DateTimeOffset SystemTime { get; set; }

        public virtual void MigrateToCompany(Company company)
        {
            CompanyId = company.Id;
        }

        /// <summary>
        /// Moving to a network means taking on the network's company id; network.Company must not
        /// be null.
        /// </summary>
        public virtual void MigrateToNetwork(Network network)
        {
            MigrateToCompany(network.Company);
        }
    }
}
