/*
 * Pairs a list of CRM ids with a string-to-string map of errors. The constructor stores both
 * references as given, so later changes by the caller show up in the response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    public class CompanyExportResponse
    {
        [DataMember]
        public List<string> CrmIds { get; set; }

        [DataMember]
        public Dictionary<string, string> Errors { get; set; }

        protected CompanyExportResponse()
        { }

        public CompanyExportResponse(List<string> crmIds, Dictionary<string, string> errors)
        {
            CrmIds = crmIds;
            Errors = errors;
        }
    }
}
