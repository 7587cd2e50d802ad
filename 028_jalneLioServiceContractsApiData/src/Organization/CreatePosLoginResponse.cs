/*
 * Wraps the login entry returned after creation; its wire name is the PascalCase "PosLogin" from
 * nameof, unlike the camelCase names elsewhere.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract()]

    public class CreatePosLoginResponse
    {
        public CreatePosLoginResponse(PosApiLoginEntry posLogin)
        {
            PosLogin = posLogin;
        }

        [DataMember(Name = nameof(PosLogin))]
        public PosApiLoginEntry PosLogin { get; private set; }
    }
}
