/*
 * A free product's code together with its list of sizes.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "freeProduct")]
    public sealed class FreeProduct
    {
        [DataMember(Name = "code")]
        public string Code { get; set; }

        [DataMember(Name = "sizes")]
        public List<string> Sizes { get; set; }
    }
}
