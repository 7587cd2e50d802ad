/*
 * Adds an int revision to a string from–to interval. EmployeesDataRequest sends it, and
 * EmployeesDataBatchResponse returns an int serverRevision.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public class RevisionDateIntervalDto
    {
        [DataMember(Name = "from")]
        public string From { get; set; }

        [DataMember(Name = "to")]
        public string To { get; set; }

        [DataMember(Name = "revision")]
        public int Revision { get; set; }
    }
}
