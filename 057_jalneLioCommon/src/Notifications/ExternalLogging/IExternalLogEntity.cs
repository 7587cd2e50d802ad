using System;
using jalneLio.Common.Enums;

namespace jalneLio.Common.Notifications.ExternalLogging
{
    /// <summary>
    /// Запись внешнего лога: что общего у всех записей ExternalLogging.
    /// </summary>
    public interface IExternalLogEntity
    {
        Guid Id { get; set; }

        DateTimeOffset Created { get; set; }

        short CompanyId { get; set; }

        /// <summary> На какой системе произошло логирование </summary>
        ServerInstance Site { get; set; }
    }
}
