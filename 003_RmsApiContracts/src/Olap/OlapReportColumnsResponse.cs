using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Olap
{
    /// <summary>
    /// Response with columns description
    /// </summary>
    [DataContract]
    public class OlapReportColumnsResponse
    {
        /// <summary>
        /// Data about columns as per OLAP server specification with reference names
        /// </summary>
        [DataMember(Name = "columnsData", IsRequired = true)]
        public string ColumnsData { get; set; }

        /// <summary>
        /// The ID of the organization the report was built for
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = false)]
        public Guid OrganizationId { get; set; }
    }
}
