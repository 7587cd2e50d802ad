using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Olap
{
    /// <summary>
    /// OLAP report result: both data and summary are strings, passed on without parsing.
    /// </summary>
    [DataContract]
    public class OlapReportResponse
    {
        [DataMember(Name = "data", IsRequired = true)]
        public string Data { get; set; }

        [DataMember(Name = "summary", IsRequired = true)]
        public string Summary { get; set; }

        /// <summary>
        /// The ID of the organization the report was built for
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = false)]
        public Guid OrganizationId { get; set; }
    }
}
