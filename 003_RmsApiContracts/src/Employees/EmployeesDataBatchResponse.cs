/*
 * Returns a batch of employee data: arrays of transactions, attendances, schedule items, news and
 * personal report rows, plus ids of deleted entities and an int serverRevision. Any array may be
 * null when its member is absent, since none is marked required.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.Employees.Dto;

namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class EmployeesDataBatchResponse
    {
        [DataMember(Name = "resultOnEmployeeTransactions")]
        public EmployeeTransactionDto[] ResultOnEmployeeTransactions { get; set; }

        [DataMember(Name = "resultOnEmployeeAttendances")]
        public EmployeeAttendanceEntryDto[] ResultOnEmployeeAttendances { get; set; }

        [DataMember(Name = "resultOnEmployeeScheduleItems")]
        public EmployeeScheduleItemDto[] ResultOnEmployeeScheduleItems { get; set; }

        [DataMember(Name = "employeeNews")]
        public EmployeeNewsDto[] EmployeeNews { get; set; }

        [DataMember(Name = "personalReportRows")]
        public PersonalReportRowDto[] PersonalReportRows { get; set; }

        /// <summary>
        /// Plain Guid ids, with no tag saying which of the arrays above each one belongs to.
        /// </summary>
        [DataMember(Name = "deletedEntities")]
        public Guid[] DeletedEntities { get; set; }

        [DataMember(Name = "serverRevision")]
        public int ServerRevision { get; set; }
    }
}
