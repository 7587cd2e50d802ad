/*
 * Carries two string-to-string maps, one of statuses and one of errors, as a DataContract. The
 * constructor keeps the caller's dictionaries rather than copying them, so a caller that mutates
 * them afterwards also changes the response.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.CompanyExport
{
    [DataContract]
    public class CompanyExportStatusesResponse
    {
        [DataMember]
        public Dictionary<string, string> Statuses { get; set; }

        [DataMember]
        public Dictionary<string, string> Errors { get; set; }

        protected CompanyExportStatusesResponse()
        { }

        public CompanyExportStatusesResponse(Dictionary<string, string> statuses, Dictionary<string, string> errors)
        {
            Statuses = statuses;
            Errors = errors;
        }
    }
}
