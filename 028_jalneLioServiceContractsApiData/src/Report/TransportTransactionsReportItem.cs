/*
 * Member-less contract used as the element type of the transaction report arrays.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    [DataContract]
    public class TransportTransactionsReportItem
    {
        public TransportTransactionsReportItem()
        {
        }
    }
}
