using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.CompanyExport
{
    /// <summary>
    /// Краткая информация об экспорте для отключения таймеров и onapprove.
    /// </summary>
    public sealed class CompanyExportShortInfo
    {
        /// <summary>
        /// Parameterless constructor used by object materialization; all values stay at their
        /// defaults.
        /// </summary>
        public CompanyExportShortInfo()
        {
        }

        /// <inheritdoc cref="CompanyExportShortInfo"/>
        /// <param name="id">Идентификатор экспорта.</param>
        /// <param name="companyId">Идентификатор компании на которую производится экспорт данных</param>
        /// <param name="status">Статус экспорта</param>
        public CompanyExportShortInfo(Guid id, short companyId, CompanyExportStatus status)
        {
            Id = id;
            CompanyId = companyId;
            Status = status;
        }

        public Guid Id { get; private set; }
        public short CompanyId { get; private set; }
        public CompanyExportStatus Status { get; private set; }

        /// <summary>
        /// Является ли экспорт долгоиграющим. Используется для отката запуска импорта.
        /// </summary>
        public bool IsLongRunning { get; set; }
    }
}
