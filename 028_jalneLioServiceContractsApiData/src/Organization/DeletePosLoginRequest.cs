/*
 * Request to remove one POS login, identified by its Guid, from the organization with the given
 * CRM id.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract()]

    public class DeletePosLoginRequest
    {
        public DeletePosLoginRequest(Guid posLoginId, string crmId)
        {
            PosLoginId = posLoginId;
            // A null crmId throws, but an empty Guid is not checked.
            CrmId = crmId ?? throw new ArgumentNullException("CrmId");
        }

        [DataMember(Name = nameof(PosLoginId))]
        public Guid PosLoginId { get; private set; }

        [DataMember(Name = nameof(CrmId))]
        public string CrmId { get; private set; }
    }
}
