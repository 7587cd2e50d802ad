/*
 * Describes one schedule item: id, name, short schedule name, and session start and end as
 * strings. All members are optional, so missing ones stay null or Guid.Empty.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public class EmployeeScheduleItemDto
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "shortScheduleName")]
        public string ShortScheduleName { get; set; }

        [DataMember(Name = "sessionStart")]
        public string SessionStart { get; set; }

        [DataMember(Name = "sessionEnd")]
        public string SessionEnd { get; set; }
    }
}
