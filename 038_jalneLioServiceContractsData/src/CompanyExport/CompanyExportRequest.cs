/*
 * Base request that names companies by CRM id. Subclasses add their own fields with the same
 * camelCase member naming.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [DataContract]
    public class CompanyExportRequest
    {
        [DataMember(Name = "crmIds")]
        public string[] CrmIds { get; set; }

        protected CompanyExportRequest()
        { }

        /// <summary>
        /// Called with no ids, params yields an empty array rather than null.
        /// </summary>
        public CompanyExportRequest(params string[] crmIds)
        {
            CrmIds = crmIds;
        }
    }
}
