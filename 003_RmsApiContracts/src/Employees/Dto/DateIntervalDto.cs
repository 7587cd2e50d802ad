/*
 * Holds a from–to interval as two strings; no format is enforced here, and either may be null.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Employees.Dto
{
    [DataContract]
    public sealed class DateIntervalDto
    {
        [DataMember(Name = "from")]
        public string From { get; set; }

        [DataMember(Name = "to")]
        public string To { get; set; }
    }
}
