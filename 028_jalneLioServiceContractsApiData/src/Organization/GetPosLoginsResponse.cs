/*
 * Returns POS login entries together with an optional count limit; both are set once by the
 * constructor and either may be null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class GetPosLoginsResponse
    {
        public GetPosLoginsResponse(PosApiLoginEntry[] posLogins, int? countLimit)
        {
            PosLogins = posLogins;
            CountLimit = countLimit;
        }

        [DataMember(Name = "PosLogins")]
        public PosApiLoginEntry[] PosLogins { get; private set; }

        [DataMember(Name = "CountLimit")]
        public int? CountLimit { get; private set; }
    }
}
