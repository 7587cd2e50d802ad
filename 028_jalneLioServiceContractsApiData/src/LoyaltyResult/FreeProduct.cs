/*
 * A free product given by code, with an array of size strings; neither argument is checked.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class FreeProduct
    {
        public FreeProduct(string code, string[] size)
        {
            Code = code;
            Size = size;
        }

        [DataMember(Name = "code")]
        public string Code { get; private set; }

        [DataMember(Name = "size")]
        public string[] Size { get; private set; }
    }
}
