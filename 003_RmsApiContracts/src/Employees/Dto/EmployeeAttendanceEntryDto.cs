/*
 * Records one attendance entry for an employee: id, name, session start and end kept as strings,
 * and a closed flag that reads as false when absent.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public class EmployeeAttendanceEntryDto
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "sessionStart")]
        public string SessionStart { get; set; }

        [DataMember(Name = "sessionEnd")]
        public string SessionEnd { get; set; }

        [DataMember(Name = "closed")]
        public bool Closed { get; set; }
    }
}
