/*
 * Member-less data contract; only its public parameterless constructor is declared.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    [DataContract]
    public class TransportTransactionsCertificateReportItem
    {
        public TransportTransactionsCertificateReportItem()
        {
        }
    }
}
