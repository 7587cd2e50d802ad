/*
 * Holds one personal report row: a name, a business date string, an array of
 * AttendanceInfoForPeriodDto entries and one EmployeeTransactionsAggregatedInfoDto money summary.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public sealed class PersonalReportRowDto
    {
        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "bizDate")]
        public string BizDate { get; set; }

        [DataMember(Name = "attendancesInfo")]
        public AttendanceInfoForPeriodDto[] AttendancesInfo { get; set; }

        [DataMember(Name = "moneyInfo")]
        public EmployeeTransactionsAggregatedInfoDto MoneyInfo { get; set; }
    }
}
