using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Olap
{
    /// <summary>
    /// Response with presets description
    /// </summary>
    [DataContract]
    public class OlapReportPresetsResponse
    {
        /// <summary>
        /// List of xml presets as strings
        /// </summary>
        [DataMember(Name = "presets", IsRequired = true)]
        public IList<string> Presets { get; set; }
        
        /// <summary>
        /// The ID of the organization the report was built for
        /// </summary>
        [DataMember(Name = "organizationId", IsRequired = false)]
        public Guid OrganizationId { get; set; }
    }
}
