/*
 * A product given by name, code and sizes; Size is a List rather than an array, and the list
 * passed in is stored directly, not copied.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Mobile
{
    [DataContract(Name = "product")]
    public sealed class Product
    {
        public Product(string name, string productCode, List<string> size)
        {
            Name = name;
            ProductCode = productCode;
            Size = size;
        }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "productCode", IsRequired = true)]
        public string ProductCode { get; set; }

        [DataMember(Name = "size", IsRequired = true)]
        public List<string> Size { get; set; }
    }
}
