/*
 * Extends the CRM-id export request with the name of the import server. Both members serialize
 * under camelCase names.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [DataContract]
    public class AddCompanyExportRequest : CompanyExportRequest
    {
        [DataMember(Name = "importServerName")]
        public string ImportServerName { get; set; }

        protected AddCompanyExportRequest()
        { }

        /// <summary>
        /// crmIds is forwarded unchanged to the base constructor, which stores it.
        /// </summary>
        public AddCompanyExportRequest(string importServerName, params string[] crmIds) : base(crmIds)
        {
            this.ImportServerName = importServerName;
        }
    }
}
