/*
 * Archiving job that gathers daily transaction statistics per company and relies on all the date
 * and status handling of BaseArchiveDataProcessing.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
namespace jalneLio.Domain.BO.Archive
{
    /// <summary>
    /// Инфо по обработке статистики транзакций за день.
    /// </summary>
    public class StatisticsGathering : BaseArchiveDataProcessing, ICompanyExportEntity
    {
        protected StatisticsGathering()
        {
        }

        /// <inheritdoc />
        public StatisticsGathering(short companyId, DateTime? processedDate, DateTime dateToProcess)
            : base(companyId, processedDate, dateToProcess)
        {
        }

        public virtual int GetYearToProcess()
        {
            // Before anything is processed, the year comes from
            // CommonConstants.MinOperationDateUtc.
            return (ProcessedDate ?? CommonConstants.MinOperationDateUtc).Year;
        }
    }
}
