/*
 * Asks for combo info; ExtraData is a single flag set at construction and not changeable from
 * outside afterwards.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class GetCombosInfoRequest
    {
        public GetCombosInfoRequest(bool extraData)
        {
            ExtraData = extraData;
        }
        
        [DataMember(Name = "extraData")]
        public bool ExtraData { get; private set; }
    }
}
