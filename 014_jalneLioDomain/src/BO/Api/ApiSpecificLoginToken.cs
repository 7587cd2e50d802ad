/*
 * Stores a token string issued to an API client for one specific login context, pairing the client
 * entry with its SpecificLoginInfo; all three values can be replaced after construction.
 */
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Api
{
    public class ApiSpecificLoginToken : BaseEntity
    {
        protected ApiSpecificLoginToken()
        {
        }

        public ApiSpecificLoginToken(ApiClientLoginEntry apiClientLoginEntry, SpecificLoginInfo specificLoginInfo, string token)
        {
            ApiClientLoginEntry = apiClientLoginEntry;
            SpecificLoginInfo = specificLoginInfo;
            Token = token;
        }

        public virtual ApiClientLoginEntry ApiClientLoginEntry { get; set; }

        public virtual SpecificLoginInfo SpecificLoginInfo { get; set; }

        public virtual string Token { get; set; }
    }
}
