using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.CompanyExport
{
    /// <summary>
    /// Данные об полученных от канала/покупателя данных, на основании которых производиться импорт конкретной сущности в конкретной колонке.
    /// Необходимо для обработки ошибок при импорте.
    /// </summary>
    public class CompanyImportMapping : BaseEntity
    {
        /// <summary>
        /// Public parameterless constructor for materialization; it leaves all fields unset.
        /// </summary>
        public CompanyImportMapping()
        {
        }

        /// <inheritdoc cref="CompanyImportMapping"/>
        /// <param name="importId">Идентификатор импорта.</param>
        /// <param name="typeName">Тип загружаемых данных.</param>
        /// <param name="columnName">Колонка загружаемых данных.</param>
        /// <param name="exportedId">Идентификатор загружаемых данных со стороны braratroChain.</param>
        /// <param name="mappingValueJson">Сериализованный объект загружаемых данных.</param>
        public CompanyImportMapping(Guid importId, string typeName, string columnName, Guid exportedId, string mappingValueJson)
        {
            ImportId = importId;
            TypeName = typeName;
            ColumnName = columnName;
            MappingValueJson = mappingValueJson;
            // ExportedId is the row's id on the exporting side, not the id this row gets on
            // import.
            ExportedId = exportedId;
        }

        public virtual Guid ImportId { get; protected set; }
        public virtual string TypeName { get; protected set; }
        public virtual string ColumnName { get; protected set; }

        /// <summary>
        /// Сериализированный объект, на основании которого будет произведен маппинг.
        /// </summary>
        public virtual string MappingValueJson { get; set; }

        /// <summary>
        /// Идентификатор загружаемого объекта.
        /// </summary>
        public virtual Guid ExportedId { get; protected set; }
    }
}
