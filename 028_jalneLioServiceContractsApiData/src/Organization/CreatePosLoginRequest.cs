/*
 * Request to add a POS login for a CRM id; values are set only by the constructor or by
 * deserialization.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract()]

    public class CreatePosLoginRequest
    {
        public CreatePosLoginRequest(string crmId, PosApiLoginEntryWithPassword posLogin)
        {
            // A null crmId throws at once, but a null posLogin is accepted.
            CrmId = crmId ?? throw new System.ArgumentNullException("CrmId");
            PosLogin = posLogin;
        }

        [DataMember(Name = nameof(CrmId))]
        public string CrmId { get; private set; }

        [DataMember(Name = nameof(PosLogin))]
        public PosApiLoginEntryWithPassword PosLogin { get; private set; }
    }
}
