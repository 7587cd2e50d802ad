/*
 * Request for the POS logins tied to one CRM id, which is fixed at construction.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class GetPosLoginsRequest
    {
        public GetPosLoginsRequest(string crmId)
        {
            // Null throws ArgumentNullException; an empty string is accepted.
            CrmId = crmId ?? throw new ArgumentNullException(nameof(CrmId));
        }

        [DataMember(Name = "CrmId")]
        public string CrmId { get; private set; }
    }
}
