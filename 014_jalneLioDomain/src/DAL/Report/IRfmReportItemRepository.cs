using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Report;

namespace jalneLio.Domain.DAL.Report
{
    /// <summary>
    /// Guest rows of the stored RFM reports.
    /// </summary>
    public interface IRfmReportItemRepository : IRepository<RfmReportItem>
    {
    }
}
