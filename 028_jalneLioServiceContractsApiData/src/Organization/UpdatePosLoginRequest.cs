/*
 * Request to update one POS login, pairing the login entry and its password with a CRM id.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class UpdatePosLoginRequest
    {
        public UpdatePosLoginRequest(PosApiLoginEntryWithPassword posLogin, string crmId)
        {
            PosLogin = posLogin;
            // A null CRM id throws ArgumentNullException, but a null PosLogin is accepted.
            CrmId = crmId ?? throw new ArgumentNullException(nameof(CrmId));
        }

        [DataMember(Name = "PosLogin")]
        public PosApiLoginEntryWithPassword PosLogin { get; private set; }

        [DataMember(Name = "CrmId")]
        public string CrmId { get; private set; }
    }
}
