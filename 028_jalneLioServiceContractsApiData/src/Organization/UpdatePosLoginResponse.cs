/*
 * Returns a POS login as a PosApiLoginEntry, a type with no password member, so no password
 * travels in this response.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class UpdatePosLoginResponse
    {
        public UpdatePosLoginResponse(PosApiLoginEntry posLogin)
        {
            PosLogin = posLogin;
        }

        [DataMember(Name = "PosLogin")]
        public PosApiLoginEntry PosLogin { get; private set; }
    }
}
