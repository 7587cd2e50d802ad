/*
 * Response contract with an employee GUID, a role name and a name; no member is marked required,
 * so an absent employeeId reads as Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees
{
    [DataContract]
    public class EmployeeInfoResponse
    {
        [DataMember(Name = "employeeId")]
        public Guid EmployeeId { get; set; }

        [DataMember(Name = "roleName")]
        public string RoleName { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
}
