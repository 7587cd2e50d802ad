/*
 * Asks for one employee's data over a RevisionDateIntervalDto, whose revision travels with the
 * from and to strings.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.Employees.Dto;

namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class EmployeesDataRequest
    {
        [DataMember(Name = "employeeId")]
        public Guid EmployeeId { get; set; }

        [DataMember(Name = "interval")]
        public RevisionDateIntervalDto Interval { get; set; }
    }
}
