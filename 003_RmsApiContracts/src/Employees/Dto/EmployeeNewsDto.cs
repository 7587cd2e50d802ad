/*
 * Holds a news item with an id, string start and end dates, text and a deleted flag. All members
 * are optional on deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public class EmployeeNewsDto
    {
        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "dateFrom")]
        public string DateFrom { get; set; }

        [DataMember(Name = "dateTo")]
        public string DateTo { get; set; }

        [DataMember(Name = "text")]
        public string Text { get; set; }

        [DataMember(Name = "deleted")]
        public bool Deleted { get; set; }
    }
}
